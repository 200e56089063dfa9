// Stand-in for the Google Play expansion-file plugin: the expansion folder lies under persistentDataPath and holds no file until FetchOBB.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	const string c_MainOBBName = "main.1.obb";

	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	// the main expansion file in that folder, or null while there is none
	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null) return null;
		string path = Path.Combine(expansionFilePath, c_MainOBBName);
		return File.Exists(path) ? path : null;
	}

	// the download: the main expansion file appears in the expansion folder
	public static void FetchOBB()
	{
		string folder = GetExpansionFilePath();
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, c_MainOBBName);
		if (!File.Exists(path)) File.WriteAllBytes(path, new byte[0]);
	}
}
