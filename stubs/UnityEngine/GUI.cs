// Stand-in for the engine (Unity 4 API), not the engine: immediate-mode GUI calls; layout does nothing, input comes from the host.
namespace UnityEngine {
	public class GUISkin : Object { }

	public class GUILayoutOption { }

	public static class GUI {
		public static GUISkin skin;
	}

	public static class GUILayout {
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

		// The fields of an OnGUI call are counted in order; the host's focus picks one, as a click
		// on it would, and selects its text: the first typed text replaces it, later text is added.
		internal static int field, focus = -1;
		internal static bool selectAll;

		// Typed text goes to the focused field ('\b' removes the last character); cut to maxLength.
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) {
			if (field++ == focus && Input.inputString != "") {
				if (selectAll || text == null) text = "";
				selectAll = false;
				foreach (char c in Input.inputString) text = c != '\b' ? text + c : text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			}
			return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		// True when the host queued a click on this label.
		public static bool Button(string text, params GUILayoutOption[] options) { return EngineHost.TakeClick(text); }
	}
}
