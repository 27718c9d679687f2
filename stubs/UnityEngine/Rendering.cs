// Stand-in for UnityEngine's rendering types: Renderer, MeshRenderer and Material as property bags; Texture,
// Texture2D (real pixels), WebCamTexture and WebCamDevice (devices the host lists); Mesh and MeshFilter as
// data holders; Camera with real perspective projection math and Camera.main; GUI.Label recording its text.
// Nothing is drawn. Host-set state resets on Host.Cleared.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		/// <summary>The material as assigned, shared with whatever else uses it.</summary>
		public Material sharedMaterial;

		Material ownMaterial;

		/// <summary>
		/// This renderer's own material: as in Unity, the first read copies the shared material (or makes a
		/// blank one) and uses the copy from then on; setting it uses the given material as it is.
		/// </summary>
		public Material material
		{
			get
			{
				if (ownMaterial == null || ownMaterial != sharedMaterial)
				{
					ownMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					if (sharedMaterial != null)
						ownMaterial.name = sharedMaterial.name + " (Instance)";
					sharedMaterial = ownMaterial;
				}
				return ownMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = value;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>
	/// A bag of named shader properties. An unset colour reads black, except "_Color" (the main colour),
	/// which reads white; an unset float reads 0.
	/// </summary>
	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material()
		{
			name = "New Material";
		}

		/// <summary>A copy of the source's properties.</summary>
		public Material(Material source)
		{
			name = source.name;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public Color GetColor(string propertyName)
		{
			Color value;
			if (colors.TryGetValue(propertyName, out value))
				return value;
			return propertyName == "_Color" ? Color.white : Color.black;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}

		public Texture GetTexture(string propertyName)
		{
			Texture value;
			return textures.TryGetValue(propertyName, out value) ? value : null;
		}
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public class Texture : Object
	{
		public virtual int width
		{
			get { return 0; }
		}

		public virtual int height
		{
			get { return 0; }
		}

		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	/// <summary>Real pixels, row by row from the bottom left; a new texture is transparent black.</summary>
	public class Texture2D : Texture
	{
		readonly int _width;
		readonly int _height;
		readonly Color[] pixels;

		public Texture2D(int width, int height)
		{
			_width = width;
			_height = height;
			pixels = new Color[width * height];
		}

		public override int width
		{
			get { return _width; }
		}

		public override int height
		{
			get { return _height; }
		}

		/// <summary>Outside the texture the coordinates wrap or clamp as wrapMode says.</summary>
		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0)
				return Color.clear;
			return pixels[Index(x, _width) + Index(y, _height) * _width];
		}

		int Index(int i, int size)
		{
			if (wrapMode == TextureWrapMode.Repeat)
				return ((i % size) + size) % size;
			return i < 0 ? 0 : i >= size ? size - 1 : i;
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, _width, _height, colors);
		}

		/// <summary>
		/// Fills the block, row by row from its bottom left. As in Unity, a block outside the texture or too
		/// few colours logs an error and changes nothing.
		/// </summary>
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > _width || y + blockHeight > _height)
			{
				Debug.LogError("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + _width + " or " + y + " + " + blockHeight + " > " + _height + ")");
				return;
			}
			if (colors == null || colors.Length < blockWidth * blockHeight)
			{
				Debug.LogError("SetPixels called with invalid number of pixels in the array");
				return;
			}
			for (int row = 0; row < blockHeight; row++)
				for (int column = 0; column < blockWidth; column++)
					pixels[x + column + (y + row) * _width] = colors[column + row * blockWidth];
		}
	}

	/// <summary>A camera device, as the host lists it (WebCamTexture.SetDevices).</summary>
	public struct WebCamDevice
	{
		readonly string _name;
		readonly bool _isFrontFacing;
		readonly int _width;
		readonly int _height;

		/// <summary>width and height, when given, are the size the device delivers whatever size is requested.</summary>
		public WebCamDevice(string name, bool isFrontFacing, int width = 0, int height = 0)
		{
			_name = name;
			_isFrontFacing = isFrontFacing;
			_width = width;
			_height = height;
		}

		public string name
		{
			get { return _name; }
		}

		public bool isFrontFacing
		{
			get { return _isFrontFacing; }
		}

		internal int deliveredWidth
		{
			get { return _width; }
		}

		internal int deliveredHeight
		{
			get { return _height; }
		}
	}

	/// <summary>
	/// A camera feed that never shows a picture. Until its first frame, in the frame after Play, it
	/// reports 16x16, as Unity does; then the size its device delivers if the host gave one, else the
	/// requested size.
	/// </summary>
	public class WebCamTexture : Texture
	{
		static WebCamDevice[] listed = new WebCamDevice[0];

		int requestedWidth;
		int requestedHeight;
		bool playing;
		int playedAt;

		static WebCamTexture()
		{
			Host.Cleared += Reset;
		}

		static void Reset()
		{
			listed = new WebCamDevice[0];
		}

		/// <summary>Host: the cameras the device has (none by default).</summary>
		public static void SetDevices(params WebCamDevice[] devices)
		{
			listed = devices == null ? new WebCamDevice[0] : (WebCamDevice[])devices.Clone();
		}

		public static WebCamDevice[] devices
		{
			get { return (WebCamDevice[])listed.Clone(); }
		}

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
		{
			this.deviceName = deviceName;
			this.requestedWidth = requestedWidth;
			this.requestedHeight = requestedHeight;
		}

		public string deviceName { get; set; }

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
			playedAt = Time.frameCount;
		}

		public void Stop()
		{
			playing = false;
		}

		public override int width
		{
			get { return playing && Time.frameCount > playedAt ? Delivered(true) : 16; }
		}

		public override int height
		{
			get { return playing && Time.frameCount > playedAt ? Delivered(false) : 16; }
		}

		int Delivered(bool wide)
		{
			foreach (WebCamDevice device in listed)
			{
				if (device.name == deviceName || string.IsNullOrEmpty(deviceName))
				{
					int size = wide ? device.deliveredWidth : device.deliveredHeight;
					if (size > 0)
						return size;
					break;
				}
			}
			return wide ? requestedWidth : requestedHeight;
		}
	}

	/// <summary>Holds the arrays it is given (copied in and out, as Unity's are).</summary>
	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		int[] _triangles = new int[0];
		Vector2[] _uv = new Vector2[0];
		Vector2[] _uv1 = new Vector2[0];
		Vector2[] _uv2 = new Vector2[0];
		Color[] _colors = new Color[0];

		static T[] Copy<T>(T[] array)
		{
			return array == null ? new T[0] : (T[])array.Clone();
		}

		public Vector3[] vertices
		{
			get { return Copy(_vertices); }
			set { _vertices = Copy(value); }
		}

		public Vector3[] normals
		{
			get { return Copy(_normals); }
			set { _normals = Copy(value); }
		}

		public int[] triangles
		{
			get { return Copy(_triangles); }
			set { _triangles = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return Copy(_uv); }
			set { _uv = Copy(value); }
		}

		public Vector2[] uv1
		{
			get { return Copy(_uv1); }
			set { _uv1 = Copy(value); }
		}

		public Vector2[] uv2
		{
			get { return Copy(_uv2); }
			set { _uv2 = Copy(value); }
		}

		public Color[] colors
		{
			get { return Copy(_colors); }
			set { _colors = Copy(value); }
		}

		public int vertexCount
		{
			get { return _vertices.Length; }
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>The same mesh as sharedMesh (the stand-in makes no per-filter copy).</summary>
		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	/// <summary>
	/// A perspective camera looking along its transform's forward, up its transform's up (the transform's
	/// scale is ignored). Viewport x and y run 0..1 across the view; viewport z is the distance along the
	/// forward axis. Screen points are viewport points times Screen.width and Screen.height.
	/// </summary>
	public class Camera : Behaviour
	{
		/// <summary>The vertical field of view, in degrees.</summary>
		public float fieldOfView = 60f;
		float _aspect = -1f;

		/// <summary>
		/// The first enabled camera on an active object that is tagged "MainCamera", or failing that the first
		/// enabled camera on an active object (in the order they were made); null when there is none.
		/// </summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera camera in Host.Components<Camera>())
				{
					if (!camera.isActiveAndEnabled)
						continue;
					if (camera.gameObject.tag == "MainCamera")
						return camera;
					if (first == null)
						first = camera;
				}
				return first;
			}
		}

		/// <summary>Width over height: Screen.width / Screen.height unless set.</summary>
		public float aspect
		{
			get { return _aspect > 0f ? _aspect : Screen.width / (float)Screen.height; }
			set { _aspect = value; }
		}

		/// <summary>Half the view's height at one unit along the forward axis.</summary>
		float HalfHeightAtUnitDepth
		{
			get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeightAtUnitDepth * local.z;
			float halfWidth = halfHeight * aspect;
			return new Vector3(0.5f + local.x / (2f * halfWidth), 0.5f + local.y / (2f * halfHeight), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeightAtUnitDepth * position.z;
			float halfWidth = halfHeight * aspect;
			Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}
	}

	public static class GUI
	{
		static int labelFrame = -1;

		/// <summary>The texts of the labels drawn in the latest frame (or since it ended, when the host calls OnGUI itself).</summary>
		public static readonly List<string> labels = new List<string>();

		static GUI()
		{
			Host.Cleared += Reset;
			Host.FrameEnded += EndFrame;
		}

		static void Reset()
		{
			labels.Clear();
			labelFrame = -1;
		}

		static void EndFrame()
		{
			// A frame that drew no label leaves none listed.
			if (labelFrame != Time.frameCount)
				labels.Clear();
		}

		public static void Label(Rect position, string text)
		{
			if (labelFrame != Time.frameCount)
			{
				labels.Clear();
				labelFrame = Time.frameCount;
			}
			labels.Add(text);
		}
	}
}
