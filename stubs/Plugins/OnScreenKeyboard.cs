// Replacement for the on-screen keyboard plug-in: draws its keys as GUILayout buttons and reports the last one clicked.
using UnityEngine;

public enum ShiftState { Off, Shift }

public class OnScreenKeyboard : MonoBehaviour {
	static readonly string[] rows = { "1234567890", "QWERTYUIOP", "ASDFGHJKL", "ZXCVBNM" };
	static readonly string[] specials = { "Space", "Backspace", "Shift", "Enter", "Done" };
	ShiftState shift = ShiftState.Off;
	string pressed = "";

	public ShiftState GetShiftState() { return shift; }
	public void SetShiftState(ShiftState state) { shift = state; }

	/// The label of the key clicked since the last call (letters upper-case under Shift), or "".
	public string GetKeyPressed() {
		string p = pressed;
		pressed = "";
		return p;
	}

	void OnGUI() {
		foreach (string row in rows) {
			GUILayout.BeginHorizontal();
			foreach (char c in row) {
				string label = shift == ShiftState.Shift ? c.ToString() : c.ToString().ToLowerInvariant();
				if (GUILayout.Button(label)) pressed = label;
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.BeginHorizontal();
		foreach (string label in specials)
			if (GUILayout.Button(label)) pressed = label;
		GUILayout.EndHorizontal();
	}
}
