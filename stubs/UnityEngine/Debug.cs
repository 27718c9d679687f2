// Stand-in for UnityEngine.Debug: each call writes a line to the console, warnings and errors marked;
// Break pauses the host's run (Host.Paused).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object consoleLock = new object();

		static void Write(string mark, object message)
		{
			lock (consoleLock)
				Console.WriteLine(mark + message);
		}

		public static void Log(object message)
		{
			Write("", message);
		}

		public static void LogWarning(object message)
		{
			Write("Warning: ", message);
		}

		public static void LogError(object message)
		{
			Write("Error: ", message);
		}

		public static void Break()
		{
			Host.Paused = true;
		}
	}

	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
