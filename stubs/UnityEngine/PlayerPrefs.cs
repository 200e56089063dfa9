// Stand-in for the Unity engine's PlayerPrefs: typed values kept in one plain text file under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_File;

		// one line per key: kind (i, f or s), tab, escaped key, tab, escaped value
		static Dictionary<string, object> Values
		{
			get
			{
				// Unity keeps these values in a platform store, such as the Windows registry. This
				// stub keeps them in a text file instead.
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Values != null && file == s_File)
					return s_Values;
				s_File = file;
				s_Values = new Dictionary<string, object>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
							continue;
						string value = Unescape(parts[2]);
						if (parts[0] == "i")
							s_Values[Unescape(parts[1])] = int.Parse(value, CultureInfo.InvariantCulture);
						else if (parts[0] == "f")
							s_Values[Unescape(parts[1])] = float.Parse(value, CultureInfo.InvariantCulture);
						else
							s_Values[Unescape(parts[1])] = value;
					}
				}
				return s_Values;
			}
		}

		internal static void Forget()
		{
			s_Values = null;
			s_File = null;
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			// Each set writes the whole file at once here. Unity holds changes in memory until
			// Save is called or the application quits.
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			File.WriteAllText(s_File, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
