// Stand-in for Unity's UnityEngine.PlayerPrefs: int/float/string values kept in a plain text file.
// Host calls: PlayerPrefs.FilePath (settable; from env PLAYERPREFS_FILE, else "PlayerPrefs.txt" in the
// current directory; a new path is read afresh on next access) and PlayerPrefs.Reload() (drops unsaved
// values and re-reads the file, as a new process would).
// File format: one entry per line, "<i|f|s>\t<key>\t<value>", with \\, \t, \n, \r escaped in key and value.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static string filePath = System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string env && env.Length > 0
			? env : "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		public static string FilePath
		{
			get { return filePath; }
			set { filePath = value; values = null; }
		}

		public static void Reload()
		{
			values = null;
			Load();
		}

		static Dictionary<string, object> Load()
		{
			if (values != null) return values;
			values = new Dictionary<string, object>();
			if (!File.Exists(filePath)) return values;
			foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "i")
				{
					int i;
					if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
				}
				else if (parts[0] == "f")
				{
					float f;
					if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
				}
				else if (parts[0] == "s")
				{
					values[key] = text;
				}
			}
			return values;
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Load())
			{
				string type, text;
				if (kv.Value is int) { type = "i"; text = ((int)kv.Value).ToString(CultureInfo.InvariantCulture); }
				else if (kv.Value is float) { type = "f"; text = ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture); }
				else { type = "s"; text = (string)kv.Value; }
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			string tmp = filePath + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, filePath, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return Load().ContainsKey(key); }

		public static void SetInt(string key, int value) { Load()[key] = value; }

		// A null value is stored as the empty string.
		public static void SetString(string key, string value) { Load()[key] = value ?? ""; }

		// A missing key, or one holding another type, gives the default.
		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Load().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Load().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
	}
}
