// Stand-in for UnityEngine.Time: the clock of the frame loop (Engine.Frame). Game time advances by deltaTime each
// frame (scaled by timeScale); realtimeSinceStartup is the real clock when the host runs frames on it, else the sum
// of the unscaled frame steps, so tests are deterministic.
namespace UnityEngine
{
	public static class Time
	{
		static float s_Time, s_DeltaTime;
		static double s_Realtime;             // virtual real time at the start of this frame
		static double s_FrameStartReal;       // the engine's real clock at the start of this frame
		static bool s_RealClock;
		static int s_FrameCount;
		static float s_TimeScale = 1f;
		static float s_FixedDeltaTime = 0.02f;

		public static float time { get { return s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static int frameCount { get { return s_FrameCount; } }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = value; }
		}

		public static float realtimeSinceStartup
		{
			get
			{
				double t = s_Realtime;
				if (s_RealClock) t += Engine.RealSeconds - s_FrameStartReal;
				return (float)t;
			}
		}

		internal static void BeginFrame(float dt, bool realClock)
		{
			if (dt < 0f) dt = 0f;
			if (s_RealClock) s_Realtime += Engine.RealSeconds - s_FrameStartReal;
			else s_Realtime += dt;
			s_FrameStartReal = Engine.RealSeconds;
			s_RealClock = realClock;
			s_FrameCount++;
			s_DeltaTime = dt * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void Reset()
		{
			s_Time = s_DeltaTime = 0f;
			s_Realtime = 0;
			s_FrameStartReal = 0;
			s_RealClock = false;
			s_FrameCount = 0;
			s_TimeScale = 1f;
			s_FixedDeltaTime = 0.02f;
		}
	}
}
