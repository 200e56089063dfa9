// Stand-in for the Unity engine's SystemInfo: this machine's values where it has them, no graphics device.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum DeviceType
	{
		Desktop = 3
	}

	public static class SystemInfo
	{
		static string ReadFile(string path, string fallback) { return File.Exists(path) ? File.ReadAllText(path).Trim() : fallback; }

		public static string deviceModel { get { return ReadFile("/sys/devices/virtual/dmi/id/product_name", "PC"); } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		// as the engine gives it: a hash of the machine's id
		public static string deviceUniqueIdentifier
		{
			get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(ReadFile("/etc/machine-id", Environment.MachineName)))).ToLowerInvariant(); }
		}
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static int graphicsDeviceID { get { return 0; } }
	}
}
