// Replacement for the cInput input-mapping plug-in's Keys names: each constant is the key name the engine stand-in's Input reads.
public static class Keys {
	public const string None = "None";
	public const string Escape = "Escape", Return = "Return", Space = "Space", Backspace = "Backspace", Tab = "Tab";
	public const string UpArrow = "UpArrow", DownArrow = "DownArrow", LeftArrow = "LeftArrow", RightArrow = "RightArrow";
	public const string LeftShift = "LeftShift", RightShift = "RightShift", LeftControl = "LeftControl", RightControl = "RightControl";
	public const string F1 = "F1", F2 = "F2", F3 = "F3", F4 = "F4", F5 = "F5", F6 = "F6", F7 = "F7", F8 = "F8", F9 = "F9", F10 = "F10", F11 = "F11", F12 = "F12";
	public const string A = "A", B = "B", C = "C", D = "D", E = "E", F = "F", G = "G", H = "H", I = "I", J = "J", K = "K", L = "L", M = "M";
	public const string N = "N", O = "O", P = "P", Q = "Q", R = "R", S = "S", T = "T", U = "U", V = "V", W = "W", X = "X", Y = "Y", Z = "Z";
	public const string Alpha0 = "Alpha0", Alpha1 = "Alpha1", Alpha2 = "Alpha2", Alpha3 = "Alpha3", Alpha4 = "Alpha4";
	public const string Alpha5 = "Alpha5", Alpha6 = "Alpha6", Alpha7 = "Alpha7", Alpha8 = "Alpha8", Alpha9 = "Alpha9";
}
