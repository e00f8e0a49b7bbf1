// Stand-in for the engine (Unity 4 API), not the engine: Input (keys by name and mouse buttons, as the host sets them).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly HashSet<string> up = new HashSet<string>();

		internal static string KeyName(string key) { return (key ?? "").Trim().ToLowerInvariant(); }

		internal static void Set(string name, bool pressed) {
			if (pressed) { if (held.Add(name)) down.Add(name); }
			else if (held.Remove(name)) up.Add(name);
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void Clear() { held.Clear(); EndFrame(); }

		public static bool GetKey(string name) { return held.Contains(KeyName(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyName(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(KeyName(name)); }

		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }
	}
}
