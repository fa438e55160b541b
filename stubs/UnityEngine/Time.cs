// Stand-in for Unity's engine (UnityEngine): Time (frame and fixed-step clocks, timeScale). Not Unity's code.
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, fixedNow;                 // game time, fixed-step time
		internal static bool inFixed;                         // inside FixedUpdate / the physics step
		static float delta;

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : delta; } }
		public static float time { get { return (float)(inFixed ? fixedNow : now); } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			delta = Engine.FrameTime * timeScale;
			now += delta;
		}

		// True (and one step taken) while a whole fixed step of game time is due.
		internal static bool NextFixedStep()
		{
			if (fixedNow + fixedDeltaTime > now + 1e-6)
				return false;
			fixedNow += fixedDeltaTime;
			return true;
		}

		internal static void Reset()
		{
			now = fixedNow = 0;
			delta = 0f;
			frameCount = 0;
			timeScale = 1f;
			inFixed = false;
		}
	}
}
