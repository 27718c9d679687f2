// Stand-in for UnityEngine.Input and its device types (KeyCode, Touch, Gyroscope, DeviceOrientation):
// a plain device the host drives between frames. GetKeyDown/GetKeyUp (and GetMouseButtonDown,
// GetButtonDown) are true from the host's change until the end of the next frame (Host.FrameEnded);
// everything resets on Host.Cleared.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static readonly HashSet<int> mouseHeld = new HashSet<int>();
		static readonly HashSet<int> mouseDown = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly Gyroscope _gyro = new Gyroscope();
		static Touch[] _touches = new Touch[0];

		/// <summary>The pointer in screen pixels, (0,0) at the bottom left; the host sets it.</summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>The device's orientation; the host sets it (Unknown by default).</summary>
		public static DeviceOrientation deviceOrientation { get; set; }

		static Input()
		{
			Host.Cleared += Reset;
			Host.FrameEnded += EndFrame;
		}

		static void Reset()
		{
			keysHeld.Clear();
			keysDown.Clear();
			keysUp.Clear();
			mouseHeld.Clear();
			mouseDown.Clear();
			axes.Clear();
			buttons.Clear();
			buttonsDown.Clear();
			_touches = new Touch[0];
			mousePosition = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
			_gyro.enabled = false;
			_gyro.attitude = Quaternion.identity;
		}

		static void EndFrame()
		{
			keysDown.Clear();
			keysUp.Clear();
			mouseDown.Clear();
			buttonsDown.Clear();
		}

		// ---- Read by the game ----

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return mouseHeld.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return mouseDown.Contains(button);
		}

		/// <summary>The value the host set for the axis; 0 for a name it never set.</summary>
		public static float GetAxis(string axisName)
		{
			float value;
			return axisName != null && axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>True while the host holds the named button; throws for a name the host never defined, as Unity does for an axis not set up.</summary>
		public static bool GetButton(string buttonName)
		{
			bool held;
			if (buttonName == null || !buttons.TryGetValue(buttonName, out held))
				throw new ArgumentException("Input Button " + buttonName + " is not setup.");
			return held;
		}

		public static bool GetButtonDown(string buttonName)
		{
			return GetButton(buttonName) && buttonsDown.Contains(buttonName);
		}

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		public static Gyroscope gyro
		{
			get { return _gyro; }
		}

		// ---- Set by the host between frames ----

		/// <summary>Presses or releases a key; a change gives GetKeyDown/GetKeyUp until the end of the next frame.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held && keysHeld.Add(key))
				keysDown.Add(key);
			else if (!held && keysHeld.Remove(key))
				keysUp.Add(key);
		}

		/// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle), with a down edge like SetKey's.</summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (held && mouseHeld.Add(button))
				mouseDown.Add(button);
			else if (!held)
				mouseHeld.Remove(button);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>Defines the named button (so GetButton knows it) and holds or releases it.</summary>
		public static void SetButton(string buttonName, bool held)
		{
			bool was;
			if (held && !(buttons.TryGetValue(buttonName, out was) && was))
				buttonsDown.Add(buttonName);
			buttons[buttonName] = held;
		}

		/// <summary>Replaces the current touches; call with no arguments to lift every finger.</summary>
		public static void SetTouches(params Touch[] current)
		{
			_touches = current == null ? new Touch[0] : (Touch[])current.Clone();
		}
	}

	public struct Touch
	{
		public Touch(Vector2 position)
		{
			this.position = position;
		}

		/// <summary>Screen pixels, (0,0) at the bottom left.</summary>
		public Vector2 position { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled;
		Quaternion _attitude = Quaternion.identity;

		/// <summary>The device's attitude; the host sets it.</summary>
		public Quaternion attitude
		{
			get { return _attitude; }
			set { _attitude = value; }
		}
	}

	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		LandscapeLeft,
		LandscapeRight
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Space = 32,
		K = 107,
		RightArrow = 275,
		LeftArrow = 276,
		F12 = 293,
		RightShift = 303,
		LeftShift = 304
	}
}
