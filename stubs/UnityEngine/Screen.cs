// Stand-in for the Unity engine's Screen: a 1280x720 screen at 96 dpi unless SetResolution changes it; the SleepTimeout constant.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		LandscapeRight = 4
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static float dpi { get { return 96f; } }
		public static bool showCursor { get; set; }
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; }

		static Screen() { Reset(); }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset()
		{
			width = 1280;
			height = 720;
		}
	}
}
