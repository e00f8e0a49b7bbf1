// Replacement for the PlayerPrefsX plug-in: bools and colours kept through the engine stand-in's PlayerPrefs.
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX {
	public static bool GetBool(string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }

	/// Stored as the string "r,g,b,a".
	public static Color GetColor(string key, Color defaultValue) {
		string[] p = PlayerPrefs.GetString(key, "").Split(',');
		if (p.Length != 4) return defaultValue;
		float[] v = new float[4];
		for (int i = 0; i < 4; i++)
			if (!float.TryParse(p[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return defaultValue;
		return new Color(v[0], v[1], v[2], v[3]);
	}

	public static void SetColor(string key, Color c) {
		PlayerPrefs.SetString(key, string.Format(CultureInfo.InvariantCulture, "{0:R},{1:R},{2:R},{3:R}", c.r, c.g, c.b, c.a));
	}
}
