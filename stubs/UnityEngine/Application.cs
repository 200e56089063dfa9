// Stand-in for the Unity engine's Application: platform from UNITY_PLATFORM, data folder, level loading at frame end, Quit recorded.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13,
		FlashPlayer = 15, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21,
		BB10Player = 22, TizenPlayer = 23, PSP2 = 24, PS4 = 25, PSMPlayer = 26, XboxOne = 27
	}

	public enum SystemLanguage
	{
		Czech, English, French, German, Italian, Russian, Spanish
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = string.Empty;

		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.LinuxPlayer;
			}
		}

		public static bool isEditor { get { return false; } }

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		// the level is loaded at the end of the frame
		public static void LoadLevel(string name) { Engine.s_PendingLevel = name; }

		public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.IsSceneRegistered(levelName); }

		public static void OpenURL(string url) { }

		// at the end of the frame every script gets OnApplicationQuit, and may call CancelQuit
		public static void Quit() { Engine.s_QuitPending = true; }

		public static void CancelQuit() { Engine.s_QuitCancelled = true; }

		public static int targetFrameRate { get; set; }
	}
}
