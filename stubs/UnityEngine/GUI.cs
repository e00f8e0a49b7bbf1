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

		// The host's queued typed text replaces the field's text; either is cut to maxLength.
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) {
			string typed = EngineHost.TakeTyped();
			if (typed != null) text = typed;
			return text != null && text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		// True when the host queued a click on this label.
		public static bool Button(string text, params GUILayoutOption[] options) { return EngineHost.TakeClick(text); }
	}
}
