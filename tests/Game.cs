// Shared by the tests: a fresh engine stand-in, its own data folder, the example's Dungeon scene, frames and keys.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game {
	public const float Dt = 0.02f;
	static readonly string resources = Path.Combine(AppContext.BaseDirectory, "Data", "Resources");

	/// <summary>Clears the stand-in and gives it an empty data folder of its own (with the game's Resources).</summary>
	public static string Fresh() {
		EngineHost.Reset();
		Kami.Inst = null;
		string data = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"), "Data");
		Directory.CreateDirectory(Path.Combine(data, "Resources", "music"));
		foreach (string f in Directory.GetFiles(Path.Combine(resources, "music")))
			File.Copy(f, Path.Combine(data, "Resources", "music", Path.GetFileName(f)));
		EngineHost.DataPath = data;
		return data;
	}

	/// <summary>A fresh stand-in with the example's Dungeon scene, run until Kami has built the floors of plain tiles.</summary>
	public static Kami Dungeon(string scoreServerUrl = null) {
		Fresh();
		DungeonScene.Build(scoreServerUrl);
		Kami k = GameObject.Find("Kami").GetComponent<Kami>();
		k.Tiles = k.TilesSpecial = new[] { k.Tiles[0] }; // plain tiles: no spawns or lava where the tests walk
		Frames(2);
		return Kami.Inst;
	}

	public static void Frames(int n) {
		for (int i = 0; i < n; i++) EngineHost.Frame(Dt);
	}

	/// <summary>Holds a key for n frames, then lets it go (one more frame, so its release is seen).</summary>
	public static void Hold(string key, int n = 1) {
		EngineHost.Press(key);
		Frames(n);
		EngineHost.Release(key);
		Frames(1);
	}

	/// <summary>From the menu, Play: the players are in the tavern, in view, and the game runs.</summary>
	public static Kami Playing(string scoreServerUrl = null) {
		Kami k = Dungeon(scoreServerUrl);
		Hold("DownArrow");
		Hold("X");
		Hold("DownArrow");
		Frames(30); // the camera comes to the players: they are in view
		return k;
	}

	public static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public static void NoExceptions() {
		Assert.Empty(EngineHost.Exceptions);
	}
}
