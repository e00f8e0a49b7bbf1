// Replacement for the cInput input-mapping plug-in: actions bound to two key slots, read through the engine stand-in's Input.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class cInput {
	static readonly Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
	static readonly Dictionary<string, string[]> axes = new Dictionary<string, string[]>();
	static readonly HashSet<string> forbidden = new HashSet<string>();
	static string scanAction;
	static int scanSlot;

	public static float deadzone, sensitivity, gravity;

	/// True from ChangeKey until a key has been bound; reading it looks for that key (callers poll it each frame).
	public static bool scanning {
		get {
			if (scanAction != null) Scan();
			return scanAction != null;
		}
	}

	public static void SetKey(string action, string primary) { SetKey(action, primary, Keys.None); }
	public static void SetKey(string action, string primary, string secondary) {
		keys[action] = new[] { primary, secondary };
	}

	public static void SetAxis(string axis, string negativeAction, string positiveAction) {
		axes[axis] = new[] { negativeAction, positiveAction };
	}

	public static void ForbidKey(string key) { forbidden.Add(key); }

	/// Slot 0 is the first binding, slot 1 the second. Mouse axes and buttons are not scanned.
	public static void ChangeKey(string action, int slot, bool mouseAxes, bool mouseButtons) {
		scanAction = action;
		scanSlot = slot;
	}

	public static bool GetButton(string action) { return Any(action, Input.GetKey); }
	public static bool GetButtonDown(string action) { return Any(action, Input.GetKeyDown); }
	public static bool GetButtonUp(string action) { return Any(action, Input.GetKeyUp); }
	public static bool GetKeyUp(string action) { return Any(action, Input.GetKeyUp); }

	/// -1 while only the negative action is held, 1 while only the positive one is, else 0.
	public static float GetAxis(string axis) {
		string[] a;
		if (!axes.TryGetValue(axis, out a)) return 0;
		return (GetButton(a[1]) ? 1 : 0) - (GetButton(a[0]) ? 1 : 0);
	}

	static bool Any(string action, System.Func<string, bool> test) {
		string[] k;
		if (!keys.TryGetValue(action, out k)) return false;
		foreach (string key in k)
			if (key != Keys.None && test(key)) return true;
		return false;
	}

	static void Scan() {
		foreach (FieldInfo f in typeof(Keys).GetFields()) {
			string key = (string)f.GetValue(null);
			if (key == Keys.None || forbidden.Contains(key) || !Input.GetKeyDown(key)) continue;
			string[] k;
			if (!keys.TryGetValue(scanAction, out k)) keys[scanAction] = k = new[] { Keys.None, Keys.None };
			k[scanSlot] = key;
			scanAction = null;
			return;
		}
	}
}
