// The example's start: builds the Dungeon scene and runs frames as the engine would, driven by lines on standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Each frame advances game time by 0.02 s, so "wait 50" runs 50 frames, one second of game
	/// time.
	/// </summary>
	const float FrameTime = 0.02f;

	public static void Main() {
		// The score server listens on a loopback port that was free just before, and it is
		// disposed when input ends; the scene is built against its address.
		using (ScoreServer server = new ScoreServer(ScoreServer.FreePort())) {
			DungeonScene.Build(server.BaseUrl);
			string line;
			bool shownFloors = false;
			// Reading stops at the end of standard input (ReadLine gives null) or as soon as the
			// game has asked to quit.
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
				// Null separators split on any whitespace, and dropping empty entries absorbs runs
				// of spaces, so "  A   5 " gives ["A", "5"].
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				// Host commands are tried first and take the rest of the trimmed line as their
				// argument, so "type hello world" keeps its inner space. An unknown verb, or
				// "focus" with a non-number, falls through to the "Key N" form.
				if (words.Length > 1 && Command(words[0], line.Trim().Substring(words[0].Length).Trim())) continue;
				int frames;
				if (words.Length != 2 || !int.TryParse(words[1], out frames)) {
					// Blank lines are skipped silently; any other line that is neither a command
					// nor a name plus a frame count prints the usage.
					if (words.Length > 0) Console.WriteLine("? expected \"KeyName N\", \"mouse0 N\", \"wait N\", \"point Name\", \"type text\", \"click label\" or \"focus n\": " + line);
					continue;
				}
				// "wait" holds nothing down and only runs frames.
				string key = words[0] == "wait" ? null : words[0];
				bool mouse = key == "mouse0";
				// The key or mouse button is held for the whole run of frames and released
				// afterwards, so "Space 1" is a press that lasts one frame.
				if (mouse) EngineHost.PressMouse(0);
				else if (key != null) EngineHost.Press(key);
				for (int i = 0; i < frames && !EngineHost.QuitRequested; i++) EngineHost.Frame(FrameTime);
				if (mouse) EngineHost.ReleaseMouse(0);
				else if (key != null) EngineHost.Release(key);
				// The floor map is printed once, after the first batch of frames that ends with a
				// Kami in existence.
				if (!shownFloors && Kami.Inst != null) {
					shownFloors = true;
					Console.WriteLine(Floors());
				}
				Console.WriteLine(Status());
			}
			EngineHost.Close(); // the end of input closes the program
		}
	}

	// Host lines that run no frame: the next frame sees them.
	static bool Command(string verb, string arg) {
		int n;
		if (verb == "point") EngineHost.Point(arg == "none" ? null : GameObject.Find(arg));
		else if (verb == "type") EngineHost.Type(arg.Replace("\\b", "\b")); // \b: a backspace
		else if (verb == "click") EngineHost.Click(arg);
		else if (verb == "focus" && int.TryParse(arg, out n)) EngineHost.Focus(n);
		else return false;
		// Only the recognised verbs return true; Main then runs no frame for that line.
		return true;
	}

	// floor, paused or playing, the camera's view and position, the monsters about, then each player's position, HP, XP, gold and held item.
	static string Status() {
		Kami k = Kami.Inst;
		// Before any Kami exists there is nothing to report, and after a quit the line says the
		// program is closed.
		if (k == null) return EngineHost.QuitRequested ? "> closed" : "> (no Kami yet)";
		CamOTron cam = k.thecamotron;
		string s = "> floor " + k.Floor + " | " + (k.Paused ? "paused" : "playing")
			+ " | camera " + View(cam) + " at " + Vec(cam.transform.position)
			+ " | monsters in the room " + GameObject.FindGameObjectsWithTag("BadGuy").Length;
		foreach (string name in new[] { "Player1", "Player2" }) {
			GameObject p = GameObject.Find(name);
			// A player object that can no longer be found is reported as gone, and the loop moves
			// on to the next player.
			if (p == null) { s += " | " + name + " gone"; continue; }
			PlayerMovement2 pm = p.GetComponent<PlayerMovement2>();
			// The held item is named by its DropWhat when it has one, otherwise by its object
			// name, and "none" when nothing is held.
			DropWhat held = pm.HeldItem == null ? null : pm.HeldItem.GetComponent<DropWhat>();
			s += " | " + name + (pm.ghost ? " (ghost)" : "") + " at " + Vec(p.transform.position)
				+ " HP " + pm.HP + " XP " + pm.xpl.text + " gold " + pm.Gold + " item " + (held != null ? held.Name() : pm.HeldItem == null ? "none" : pm.HeldItem.name);
		}
		return s;
	}

	// The floors Kami built, followed down the stairs from the tavern: each floor's rooms, and the treasure.
	static string Floors() {
		string s = "> floors built:";
		// Starts on the far side of the tavern door, which is the first floor's up stairs.
		GameObject up = Kami.Inst.TavernDoor.GetComponent<Stairs>().OtherDoor;
		while (up != null && up.transform.parent != null && up.transform.parent.parent != null) {
			// The floor is taken as the stairs' great-grandparent, and its child count is reported
			// as its rooms.
			Transform floor = up.transform.parent.parent.parent;
			if (floor == null) break;
			s += " " + floor.name + "(" + floor.childCount + " rooms" + (Descendant(floor, "Treasure") != null ? ", treasure" : "") + ")";
			Transform down = Descendant(floor, "StairsDown");
			// Follows the floor's down stairs to their other door, which is the next floor's up
			// stairs. The walk ends when a floor has no StairsDown.
			up = down == null ? null : down.GetComponent<Stairs>().OtherDoor;
		}
		return s;
	}

	/// <summary>
	/// Depth-first in child order: each child is checked before its own subtree, and the first
	/// match wins.
	/// </summary>
	static Transform Descendant(Transform t, string name) {
		foreach (Transform c in t) {
			if (c.name == name) return c;
			Transform d = Descendant(c, name);
			if (d != null) return d;
		}
		return null;
	}

	static string View(CamOTron c) {
		// While any player is being followed, the camera's target is not checked.
		if (c.Players.Length > 0) return "following";
		if (c.Target == c.vMenu) return "menu";
		if (c.Target == c.vTavern) return "tavern";
		if (c.Target == c.vSettings) return "settings";
		if (c.Target == c.vControlers) return "controls";
		if (c.Target == c.vRes) return "resolution";
		if (c.Target == c.vNames) return "names";
		return "at " + Vec(c.Target);
	}

	static string Vec(Vector3 v) {
		// The invariant culture keeps '.' as the decimal point, so (1.5, 0, -2) gives "(1.50,
		// 0.00, -2.00)".
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
	}
}
