// Stand-in for the ImmersiveMode Android plug-in (full-screen video without window chrome): the calls only
// record whether full screen is on, for the host to read.
using UnityEngine;

public static class ImmersiveMode
{
	/// <summary>Host-readable: true after AddCurrentActivity, false after Clear and when the scene is cleared.</summary>
	public static bool IsFullScreen { get; private set; }

	static ImmersiveMode()
	{
		Host.Cleared += () => IsFullScreen = false;
	}

	public static void AddCurrentActivity()
	{
		IsFullScreen = true;
	}

	public static void Clear()
	{
		IsFullScreen = false;
	}
}
