// Stand-in for the engine (Unity 4 API), not the engine: Input (keys by name, mouse buttons, typed text and the pointed object, as the host sets them).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<string> held = new HashSet<string>();
		static readonly HashSet<string> down = new HashSet<string>();
		static readonly HashSet<string> up = new HashSet<string>();
		internal static string typed = "";
		internal static GameObject pointed, over;

		internal static string KeyName(string key) { return (key ?? "").Trim().ToLowerInvariant(); }

		internal static void Set(string name, bool pressed) {
			if (pressed) { if (held.Add(name)) down.Add(name); }
			else if (held.Remove(name)) up.Add(name);
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); typed = ""; }
		internal static void Clear() { held.Clear(); EndFrame(); pointed = over = null; }

		// Each frame: OnMouseEnter when the pointer comes onto an object with an enabled collider,
		// OnMouseOver while it is there, OnMouseExit when it leaves.
		internal static void Pointer() {
			Collider c = pointed == null ? null : pointed.GetComponent<Collider>();
			GameObject now = c != null && c.enabled && pointed.Live ? pointed : null;
			if (now != over) {
				if (over != null) Messages.Send(over, "OnMouseExit", null, false, SendMessageOptions.DontRequireReceiver);
				over = now;
				if (now != null) Messages.Send(now, "OnMouseEnter", null, false, SendMessageOptions.DontRequireReceiver);
			}
			if (now != null) Messages.Send(now, "OnMouseOver", null, false, SendMessageOptions.DontRequireReceiver);
		}

		// The characters typed this frame; '\b' is a backspace.
		public static string inputString { get { return typed; } }

		public static bool GetKey(string name) { return held.Contains(KeyName(name)); }
		public static bool GetKeyDown(string name) { return down.Contains(KeyName(name)); }
		public static bool GetKeyUp(string name) { return up.Contains(KeyName(name)); }

		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse " + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse " + button); }
	}
}
