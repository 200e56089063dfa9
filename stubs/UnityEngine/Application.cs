// Stand-in for the Unity engine's Application: platform from UNITY_PLATFORM, language from LANG, data folder, level loading at frame end, Quit recorded.
using System;
using System.Globalization;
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
		Czech, English, French, German, Italian, Russian, Spanish, Unknown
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

		// the machine's language: LANG (e.g. fr_FR.UTF-8), else the process culture; Unknown for one not listed
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG");
				if (string.IsNullOrEmpty(lang) || lang == "C" || lang.StartsWith("C.") || lang == "POSIX")
					lang = CultureInfo.CurrentUICulture.Name;
				switch (lang.Length < 2 ? lang : lang.Substring(0, 2).ToLowerInvariant())
				{
					case "cs": return SystemLanguage.Czech;
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "it": return SystemLanguage.Italian;
					case "ru": return SystemLanguage.Russian;
					case "es": return SystemLanguage.Spanish;
				}
				return SystemLanguage.Unknown;
			}
		}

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
