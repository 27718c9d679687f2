// Stand-in for UnityEngine.Input and its device types (KeyCode, Touch, Gyroscope, DeviceOrientation):
// a plain device the host drives between frames. GetKeyDown/GetKeyUp (and the mouse button edges) are
// true from the host's change until the end of the next frame (Host.FrameEnded); everything resets on
// Host.Cleared.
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
		static readonly HashSet<int> mouseUp = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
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
			mouseUp.Clear();
			axes.Clear();
			buttons.Clear();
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
			mouseUp.Clear();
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

		public static bool GetMouseButtonUp(int button)
		{
			return mouseUp.Contains(button);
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

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])_touches.Clone(); }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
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

		/// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle), with edges like SetKey.</summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (held && mouseHeld.Add(button))
				mouseDown.Add(button);
			else if (!held && mouseHeld.Remove(button))
				mouseUp.Add(button);
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		/// <summary>Defines the named button (so GetButton knows it) and holds or releases it.</summary>
		public static void SetButton(string buttonName, bool held)
		{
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
		public int fingerId;

		public Touch(Vector2 position)
		{
			fingerId = 0;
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
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Alpha0 = 48,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		Alpha4 = 52,
		Alpha5 = 53,
		Alpha6 = 54,
		Alpha7 = 55,
		Alpha8 = 56,
		Alpha9 = 57,
		A = 97,
		B = 98,
		C = 99,
		D = 100,
		E = 101,
		F = 102,
		G = 103,
		H = 104,
		I = 105,
		J = 106,
		K = 107,
		L = 108,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		Q = 113,
		R = 114,
		S = 115,
		T = 116,
		U = 117,
		V = 118,
		W = 119,
		X = 120,
		Y = 121,
		Z = 122,
		Delete = 127,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		F12 = 293,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323,
		Mouse1 = 324,
		Mouse2 = 325
	}
}
