// Stand-in for the Unity engine's Debug: log lines go to standard error; isDebugBuild comes from UNITY_DEBUG_BUILD=1.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD") == "1"; } }

		public static void Log(object message) { Console.Error.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception exception) { Log("Exception: " + exception); }

		// nothing is drawn
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}
}
