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

		// key -> (type "int"/"float"/"string", value as written)
		static readonly Dictionary<string, KeyValuePair<string, string>> values = new Dictionary<string, KeyValuePair<string, string>>();
		static string loadedPath;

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
				if (parts.Length == 3)
					values[Unescape(parts[0])] = new KeyValuePair<string, string>(parts[1], Unescape(parts[2]));
			}
		}

		static void Check()
		{
			if (loadedPath != Application.persistentDataPath)
				Reload();
		}

		static void Save()
		{
			Check();
			Directory.CreateDirectory(loadedPath);
			var sb = new StringBuilder();
			foreach (var kv in values)
				sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.Key).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			File.WriteAllText(Path.Combine(loadedPath, FileName), sb.ToString());
		}

		static void Set(string key, string type, string value)
		{
			Check();
			values[key] = new KeyValuePair<string, string>(type, value);
			Save();
		}

		static string Get(string key, string type)
		{
			Check();
			KeyValuePair<string, string> v;
			return values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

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
			string s = Get(key, "string");
			return s ?? defaultValue;
		}

		public static bool HasKey(string key)
		{
			Check();
			return values.ContainsKey(key);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0)
				return s;
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
