// Stand-in for the Unity engine's WWW: a file:// URL succeeds at once when the file exists; any other URL fails at once (no network).
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		public string error { get; private set; }

		public WWW(string url)
		{
			if (!url.StartsWith("file://"))
				error = "Could not resolve host: no network";
			else
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (!File.Exists(path))
					error = "Couldn't open file " + path;
			}
		}

		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		public void Dispose() { }
	}
}
