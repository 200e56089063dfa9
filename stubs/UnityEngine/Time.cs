// Stand-in for the Unity engine's Time: a fixed 1/30 s frame, scaled by timeScale; real time runs on regardless.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time;
		internal static double s_Realtime;
		internal static float s_DeltaTime;

		public static float time { get { return (float)s_Time; } }
		public static float deltaTime { get { return s_DeltaTime; } }
		public static float timeScale { get; set; }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static int frameCount { get; internal set; }

		static Time() { Reset(); }

		internal static void Reset()
		{
			s_Time = s_Realtime = 0.0;
			s_DeltaTime = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
