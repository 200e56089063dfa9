// Stand-in for the Unity engine's WWW: a file:// URL is read from disk at once; any other URL fails at once (no network).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return bytes == null ? string.Empty : System.Text.Encoding.UTF8.GetString(bytes); } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		public WWW(string url)
		{
			this.url = url;
			if (!url.StartsWith("file://"))
				error = "Could not resolve host: no network";
			else
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path))
					bytes = File.ReadAllBytes(path);
				else
					error = "Couldn't open file " + path;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public void Dispose() { }
	}
}
