// Stand-in for UnityEngine.Application, Screen, SleepTimeout and SystemInfo (with the RuntimePlatform and
// UserAuthorization enums): plain engine services the host can set and read. Level loads are only recorded,
// screenshots are blank PNG files of the asked size, and user authorisation is what the host grants.
// The host-set state resets on Host.Cleared.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public static class Application
	{
		const RuntimePlatform DefaultPlatform = RuntimePlatform.LinuxPlayer;

		static readonly HashSet<UserAuthorization> granted = new HashSet<UserAuthorization>();
		static string _persistentDataPath;

		/// <summary>
		/// Every level load asked for, oldest first: the scene name, followed by " (additive)", " (async)" or
		/// " (additive, async)" for the other three calls; e.g. LoadLevelAdditiveAsync("Menu") records
		/// "Menu (additive, async)". Nothing is loaded: the host builds scenes in code.
		/// </summary>
		public static readonly List<string> loadedLevels = new List<string>();

		/// <summary>The full paths of the files CaptureScreenshot wrote, oldest first.</summary>
		public static readonly List<string> capturedScreenshots = new List<string>();

		static Application()
		{
			Host.Cleared += Reset;
			platform = DefaultPlatform;
			targetFrameRate = -1;
		}

		static void Reset()
		{
			platform = DefaultPlatform;
			targetFrameRate = -1;
			_persistentDataPath = null;
			granted.Clear();
			loadedLevels.Clear();
			capturedScreenshots.Clear();
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		/// <summary>The platform the game runs on; LinuxPlayer unless the host sets another.</summary>
		public static RuntimePlatform platform { get; set; }

		public static int targetFrameRate { get; set; }

		/// <summary>
		/// A folder that exists: by default "UnityStandIn/persistentDataPath" under the system's temporary
		/// folder; the host may set another (null restores the default).
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = _persistentDataPath ?? Path.Combine(Path.GetTempPath(), "UnityStandIn", "persistentDataPath");
				Directory.CreateDirectory(path);
				return path;
			}
			set { _persistentDataPath = value; }
		}

		/// <summary>Ends the run as the player's quitting does (Host.Quit: OnApplicationQuit on every live behaviour).</summary>
		public static void Quit()
		{
			Host.Quit();
		}

		public static void LoadLevel(string name)
		{
			loadedLevels.Add(name);
		}

		public static void LoadLevelAdditive(string name)
		{
			loadedLevels.Add(name + " (additive)");
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			loadedLevels.Add(levelName + " (async)");
			return Done();
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			loadedLevels.Add(levelName + " (additive, async)");
			return Done();
		}

		static AsyncOperation Done()
		{
			AsyncOperation operation = new AsyncOperation();
			operation.isDone = true;
			return operation;
		}

		/// <summary>Done at once; the answer is what the host granted (GrantUserAuthorization).</summary>
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
		{
			return Done();
		}

		public static bool HasUserAuthorization(UserAuthorization mode)
		{
			return granted.Contains(mode);
		}

		/// <summary>Host: grants or refuses the user's permission for the camera (refused by default).</summary>
		public static void GrantUserAuthorization(UserAuthorization mode, bool grant)
		{
			if (grant)
				granted.Add(mode);
			else
				granted.Remove(mode);
		}

		/// <summary>
		/// Writes a blank (black) PNG of Screen.width*superSize by Screen.height*superSize pixels at the path,
		/// relative to the current working folder; a superSize below 1 counts as 1.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int factor = Math.Max(1, superSize);
			string path = Path.GetFullPath(filename);
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
				Directory.CreateDirectory(folder);
			BlankPng.Write(path, Math.Max(1, Screen.width) * factor, Math.Max(1, Screen.height) * factor);
			capturedScreenshots.Add(path);
		}
	}

	/// <summary>A minimal valid PNG, 1-bit greyscale, every pixel black; rows are streamed so large sizes stay cheap.</summary>
	static class BlankPng
	{
		static uint[] crcTable;

		internal static void Write(string path, int width, int height)
		{
			using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				byte[] header = new byte[13];
				PutBigEndian(header, 0, (uint)width);
				PutBigEndian(header, 4, (uint)height);
				header[8] = 1; // bit depth
				header[9] = 0; // greyscale
				WriteChunk(file, "IHDR", header);
				WriteChunk(file, "IDAT", ImageData(width, height));
				WriteChunk(file, "IEND", new byte[0]);
			}
		}

		static byte[] ImageData(int width, int height)
		{
			// Each row: a filter-type byte (0) then width bits, all zero.
			byte[] row = new byte[1 + (width + 7) / 8];
			using (MemoryStream compressed = new MemoryStream())
			{
				using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Fastest, true))
				{
					for (int y = 0; y < height; y++)
						zlib.Write(row, 0, row.Length);
				}
				return compressed.ToArray();
			}
		}

		static void WriteChunk(Stream stream, string type, byte[] data)
		{
			byte[] length = new byte[4];
			PutBigEndian(length, 0, (uint)data.Length);
			stream.Write(length, 0, 4);
			byte[] typeBytes = Encoding.ASCII.GetBytes(type);
			stream.Write(typeBytes, 0, 4);
			stream.Write(data, 0, data.Length);
			uint crc = Crc(0xFFFFFFFFu, typeBytes);
			crc = Crc(crc, data) ^ 0xFFFFFFFFu;
			byte[] crcBytes = new byte[4];
			PutBigEndian(crcBytes, 0, crc);
			stream.Write(crcBytes, 0, 4);
		}

		static uint Crc(uint crc, byte[] bytes)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					table[n] = c;
				}
				crcTable = table;
			}
			foreach (byte b in bytes)
				crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
			return crc;
		}

		static void PutBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public enum UserAuthorization
	{
		WebCam = 1
	}

	public static class Screen
	{
		static Screen()
		{
			Host.Cleared += Reset;
			Reset();
		}

		static void Reset()
		{
			width = 1280;
			height = 720;
			sleepTimeout = SleepTimeout.SystemSetting;
		}

		/// <summary>Pixels; 1280 unless the host sets another.</summary>
		public static int width { get; set; }

		/// <summary>Pixels; 720 unless the host sets another.</summary>
		public static int height { get; set; }

		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string graphicsDeviceName
		{
			get { return "Stand-in Graphics Device"; }
		}
	}
}
