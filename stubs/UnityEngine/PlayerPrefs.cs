// Stand-in for the engine (Unity 4 API), not the engine: saved preferences in "playerprefs.txt" in the data folder.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		const string FileName = "playerprefs.txt";
		static Dictionary<string, object> values;
		static string loadedFrom;

		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }

		// One line per key: kind (i or s), tab, key, tab, value; tabs, line breaks and backslashes are escaped.
		public static void Save() {
			string dir = EngineHost.DataPath;
			// With no data folder set, Save writes nothing and the values stay in memory only,
			// unlike Unity's Save, which always writes them to its own storage.
			if (string.IsNullOrEmpty(dir)) return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values) {
				string value = kv.Value is int ? ((int)kv.Value).ToString(CultureInfo.InvariantCulture) : (string)kv.Value;
				sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, FileName), sb.ToString());
		}

		// Loaded on first use, and again whenever the data folder has changed.
		static Dictionary<string, object> Values {
			get {
				string dir = EngineHost.DataPath;
				// When the data folder changes, the values in memory are dropped, saved or not,
				// and the new folder's file is read; Unity keeps one store for the whole player.
				if (values != null && dir == loadedFrom) return values;
				values = new Dictionary<string, object>();
				loadedFrom = dir;
				string file = string.IsNullOrEmpty(dir) ? null : Path.Combine(dir, FileName);
				if (file == null || !File.Exists(file)) return values;
				foreach (string line in File.ReadAllLines(file)) {
					string[] f = line.Split('\t');
					if (f.Length != 3) continue;
					string key = Unescape(f[1]), value = Unescape(f[2]);
					int n;
					if (f[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) values[key] = n;
					else if (f[0] == "s") values[key] = value;
				}
				return values;
			}
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

		static string Unescape(string s) {
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
