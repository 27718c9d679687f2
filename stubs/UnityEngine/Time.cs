// Stand-in for UnityEngine.Time: the host's frame steps (Host.Frame) set the clock, so runs are repeatable.
namespace UnityEngine
{
	public static class Time
	{
		static float _fixedDeltaTime = 0.02f;

		public static float deltaTime { get; internal set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1f;

		public static float fixedDeltaTime
		{
			get { return _fixedDeltaTime; }
			set { _fixedDeltaTime = value; }
		}

		internal static void BeginFrame(float dt)
		{
			deltaTime = dt * timeScale;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
			_fixedDeltaTime = 0.02f;
		}
	}
}
