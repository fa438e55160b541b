// Stand-in for Unity's engine (UnityEngine): PlayerPrefs kept in a text file in Application.persistentDataPath. Not Unity's code.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string FileName = "prefs.txt";

		// key -> (type "int"/"float"/"string", value as written); the game's keys and values hold no tab or line break
		static readonly Dictionary<string, KeyValuePair<string, string>> values = new Dictionary<string, KeyValuePair<string, string>>();
		static string loadedPath;

		static PlayerPrefs() { Reload(); }

		// Re-reads the file of the current Application.persistentDataPath (Engine.Reset calls it).
		public static void Reload()
		{
			loadedPath = Application.persistentDataPath;
			values.Clear();
			string file = Path.Combine(loadedPath, FileName);
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				values[parts[0]] = new KeyValuePair<string, string>(parts[1], parts[2]);
			}
		}

		static void Set(string key, string type, string value)
		{
			values[key] = new KeyValuePair<string, string>(type, value);
			var sb = new StringBuilder();
			foreach (var kv in values)
				sb.Append(kv.Key).Append('\t').Append(kv.Value.Key).Append('\t').Append(kv.Value.Value).Append('\n');
			// Every Set rewrites the whole file at once; Unity keeps changes in memory until
			// PlayerPrefs.Save is called or the application quits.
			File.WriteAllText(Path.Combine(loadedPath, FileName), sb.ToString());
		}

		static string Get(string key, string type)
		{
			KeyValuePair<string, string> v;
			return values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string s = Get(key, "int");
			return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string s = Get(key, "float");
			return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Get(key, "string") ?? defaultValue;
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}
}
