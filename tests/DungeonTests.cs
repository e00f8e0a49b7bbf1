// Jobs 1 (dungeon), 14 (doors and stairs), 15 (spawners) and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DungeonTests {
	/// <summary>
	/// Walks the hierarchy depth first. Each child goes in before its own descendants, and the root
	/// itself is left out. The one list is passed down, so every level appends to it.
	/// </summary>
	static List<Transform> All(Transform t, List<Transform> into = null) {
		into = into ?? new List<Transform>();
		foreach (Transform c in t) { into.Add(c); All(c, into); }
		return into;
	}

	/// <summary>
	/// Gives the first match in that depth-first order, or null when nothing has the name; the
	/// stair walk below ends on that null.
	/// </summary>
	static Transform Named(Transform t, string name) { return All(t).Find(c => c.name == name); }

	/// <summary>
	/// A door sits two levels under its room (room, tile, door), so its grandparent is taken as the
	/// room.
	/// </summary>
	static Transform Room(GameObject door) { return door.transform.parent.parent; }

	// The floors, followed down the stairs from the tavern (on floor 26 the orbital platform's).
	static List<Transform> Floors(Kami k) {
		List<Transform> floors = new List<Transform>();
		GameObject up = k.TavernDoor.GetComponent<Stairs>().OtherDoor;
		// The cap of 30 keeps a stair loop from hanging: the chain would stop at 30, and the count
		// check of 27 then fails instead.
		while (up != null && floors.Count < 30) {
			// up is the upper stairs of the next floor down, and its room's parent is that floor.
			Transform f = Room(up).parent;
			floors.Add(f);
			// A floor with no StairsDown, or whose StairsDown leads nowhere, ends the chain
			// through the null-conditional.
			up = Named(f, "StairsDown")?.GetComponent<Stairs>().OtherDoor;
		}
		return floors;
	}

	static void Near(Vector3 want, Vector3 got) {
		// The message prints at one decimal (Vector3.ToString), so a near miss can show two
		// equal-looking values.
		Assert.True(Vector3.Distance(want, got) < 0.01f, "want " + want + ", got " + got);
	}

	// The scene with changes to Kami made before its Start.
	static Kami Built(Action<Kami> change) {
		Game.Fresh();
		DungeonScene.Build();
		Kami k = GameObject.Find("Kami").GetComponent<Kami>();
		// The change runs before any frame, so Kami already sees it when its Start runs during the
		// two frames that follow.
		change(k);
		Game.Frames(2);
		return k;
	}

	[Fact]
	public void Job01_KamiBuildsFloorsOneTo27OfChainedTilesWithTheTreasureOn26() {
		Kami k = Game.Dungeon();
		List<Transform> floors = Floors(k);
		Assert.Equal(27, floors.Count);
		for (int i = 0; i < 27; i++) {
			Transform f = floors[i];
			Assert.Equal("Floor" + (i + 1), f.name);
			// Floors stay switched off until the party goes down to them.
			Assert.False(f.gameObject.activeSelf);
			// A floor's children are its rooms, and there must be at least three.
			Assert.True(f.childCount >= 3);
			// Only floor 26 holds the Treasure.
			Assert.Equal(i + 1 == 26, Named(f, "Treasure") != null);
			foreach (Transform room in f) {
				Transform end = null;
				foreach (Transform tile in room) {
					if (tile.Find("1End") == null) continue; // a light
					// Tiles are chained: each tile with an end marker must stand where the
					// previous tile's 1End was, within 0.01.
					if (end != null) Near(end.position, tile.position);
					end = tile.Find("1End");
				}
			}
		}
		// Building leaves the party's floor at 0, the tavern.
		Assert.Equal(0, k.Floor);
		Game.NoExceptions();
	}

	[Fact]
	public void EveryDoorIsPairedBothWaysWithinItsFloorAndEveryRoomIsReachable() {
		Kami k = Game.Dungeon();
		foreach (Transform f in Floors(k)) {
			// Each room's doors, gathered while the pairing is checked, feed the search below.
			Dictionary<Transform, List<Doors>> doorsOf = new Dictionary<Transform, List<Doors>>();
			foreach (Transform t in All(f)) {
				Doors d = t.GetComponent<Doors>();
				if (d == null) continue;
				GameObject other = d.OtherDoor;
				Assert.NotNull(other);
				// A door's partner must point back to it, lie on the same floor and belong to a
				// different room.
				Assert.Same(d.gameObject, other.GetComponent<Doors>().OtherDoor);
				Assert.Same(f, Room(other).parent);
				Assert.NotSame(Room(d.gameObject), Room(other));
				if (!doorsOf.ContainsKey(Room(d.gameObject))) doorsOf[Room(d.gameObject)] = new List<Doors>();
				doorsOf[Room(d.gameObject)].Add(d);
			}
			// Breadth-first search from the floor's first room. seen.Add is false for a room
			// already reached, so each room is queued once. The floor is connected exactly when
			// every child was reached.
			HashSet<Transform> seen = new HashSet<Transform> { f.GetChild(0) };
			Queue<Transform> next = new Queue<Transform>(seen);
			while (next.Count > 0)
				foreach (Doors d in doorsOf[next.Dequeue()])
					if (seen.Add(Room(d.OtherDoor))) next.Enqueue(Room(d.OtherDoor));
			Assert.Equal(f.childCount, seen.Count);
		}
	}

	[Fact]
	public void StairsLinkEachFloorBothWaysToTheOneAboveUpToTheTavern() {
		Kami k = Game.Dungeon();
		List<Transform> floors = Floors(k);
		Assert.Equal(27, floors.Count);
		GameObject above = k.TavernDoor;
		foreach (Transform f in floors) {
			// Each floor has exactly one StairsUp. It and the StairsDown above (the tavern door
			// for floor 1) point at each other, and a floor's two stairs lie in different rooms.
			Assert.Single(All(f).FindAll(t => t.name == "StairsUp"));
			GameObject up = Named(f, "StairsUp").gameObject;
			Assert.Same(above, up.GetComponent<Stairs>().OtherDoor);
			Assert.Same(up, above.GetComponent<Stairs>().OtherDoor);
			above = Named(f, "StairsDown").gameObject;
			Assert.NotSame(Room(up), Room(above));
		}
		Assert.Null(above.GetComponent<Stairs>().OtherDoor); // floor 27's lead nowhere
	}

	// Each getter over floors 0..27: only things whose level range covers the floor (small
	// monsters and GetItem's crates: a shallower floor), and every one of them turns up.
	[Fact]
	public void SpawnTablesGiveOnlyWhatCoversTheFloor() {
		GameObject boss = null;
		Kami k = Built(kami => {
			kami.items = new[] { DungeonScene.Item("ItemLow", 0, 10, 0, 0, 0, 0), DungeonScene.Item("ItemHigh", 11, 27, 0, 0, 0, 0) };
			kami.weapons = new[] { DungeonScene.Item("WeaponLow", 0, 13, 0, 0, 0, 0), DungeonScene.Item("WeaponHigh", 14, 27, 0, 0, 0, 0) };
			kami.nonmonsters = new[] { DungeonScene.Monster("CrateLow", 0, 5), DungeonScene.Monster("CrateHigh", 6, 27) };
			kami.monsters = new[] { DungeonScene.Monster("MonLow", 0, 8), DungeonScene.Monster("MonHigh", 9, 27) };
			kami.smallmonsters = new[] { DungeonScene.Monster("RatLow", 0, 3), DungeonScene.Monster("RatHigh", 4, 27) };
			boss = DungeonScene.Monster("Boss", 10, 10);
			// The boss is pinned to floor 10 both by its range and by its Lev.
			boss.GetComponent<level>().Lev = 10;
			kami.bosses = new[] { boss };
		});
		// The rare rolls draw from these arrays, not from the tables.
		GameObject rare = DungeonScene.Monster("Rare", 99, 99);
		// The tables were filled from the first arrays when Kami started, so names like MonLow
		// still turn up below. Only the rare rolls see this one shared array, and Check skips what
		// they give.
		k.items = k.weapons = k.monsters = new[] { rare };
		HashSet<string> seen = new HashSet<string>();
		// Passes when the thing's level range overlaps lo..hi, and records its name.
		void Check(GameObject g, int lo, int hi) {
			if (g == null || g == rare) return;
			level l = g.GetComponent<level>();
			Assert.True(l.Min <= hi && l.Max >= lo, g.name + " on floors " + lo + ".." + hi);
			seen.Add(g.name);
		}
		for (int f = 0; f <= 27; f++) {
			k.Floor = f;
			for (int i = 0; i < 1000; i++) {
				GameObject s = k.GetSpawn(), b = k.GetSpawnBig(), it = k.GetItem();
				// On floor 0, the tavern, nothing spawns and no item is given.
				if (f == 0) Assert.True(s == null && b == null && it == null);
				Check(s, f, f);
				Check(b, f, f);
				bool crate = it != null && it.name.StartsWith("Crate");
				// Crates from GetItem must fit a shallower floor: on floor 5, a range touching
				// 0..4.
				Check(it, crate ? 0 : f, crate ? f - 1 : f);
				// Door spawns come from shallower floors too; Math.Max keeps the range at 0..0 on
				// floors 0 and 1.
				Check(k.GetDoorSpawn(), 0, Math.Max(f - 1, 0));
				GameObject second = k.GetSecondSpawn();
				Assert.True(second == null || second == rare);
			}
		}
		// Potion is never put in the arrays, yet it must appear, and Boss must show up though only
		// floor 10 covers it. The 1000 draws per floor are counted on to turn up every name.
		Assert.Equal(new[] { "Boss", "CrateHigh", "CrateLow", "ItemHigh", "ItemLow", "MonHigh", "MonLow", "Potion", "RatHigh", "RatLow", "WeaponHigh", "WeaponLow" },
			new SortedSet<string>(seen));
	}

	// Ceiling lights (hard shadows) take their colour from lightcolors, in dead ends and NPC rooms
	// (SpawnUnderLights) too, whatever the length of underlightcolors.
	[Fact]
	public void CeilingLightsTakeTheirColourFromLightColors() {
		Kami k = Built(kami => {
			kami.lightcolors = new[] { Color.red };
			kami.underlightcolors = new[] { Color.blue, Color.green, Color.black, Color.white };
		});
		// Checked first: an underlightcolors longer than lightcolors must not throw.
		Game.NoExceptions();
		List<Light> ceiling = new List<Light>();
		foreach (Transform f in Floors(k))
			foreach (Transform t in All(f))
				if (t.light != null && t.light.shadows == LightShadows.Hard) ceiling.Add(t.light);
		Assert.NotEmpty(ceiling);
		Assert.All(ceiling, l => Assert.Equal(Color.red, l.color));
	}

	[Fact]
	public void TooFewRoomsForTheStairsLogBadAmtAndStopTheBuild() {
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured to find the log line, and the finally puts the console back
		// even if the build throws.
		Console.SetOut(log);
		Kami k;
		// Two rooms per floor are too few for the stairs.
		try { k = Built(kami => kami.RoomMin = kami.RoomMax = 2); } finally { Console.SetOut(console); }
		Assert.Contains("bad amt", log.ToString());
		// The stop shows as an ArgumentOutOfRangeException recorded by the host, and the tavern
		// stairs stay unlinked.
		Assert.IsType<ArgumentOutOfRangeException>(EngineHost.Exceptions[0]);
		Assert.Null(k.TavernDoor.GetComponent<Stairs>().OtherDoor);
	}

	[Fact]
	public void Job14_DoorsAndStairsTakeTheWholePartyToTheLinkedRoomAndFloor() {
		Kami k = Game.Playing();
		GameObject[] party = GameObject.FindGameObjectsWithTag("Player");
		GameObject down = k.TavernDoor, up = down.GetComponent<Stairs>().OtherDoor;
		// Walking right for 60 frames takes the party onto the tavern door, and 30 more frames let
		// the move to floor 1 finish.
		Game.Hold("RightArrow", 60);
		Game.Frames(30);
		Assert.Equal(1, k.Floor);
		Assert.Same(Room(up).gameObject, k.thecamotron.ThisRoom);
		foreach (GameObject p in party) {
			// Every player ends within 0.5 of the upper stairs and is marked as having left the
			// tavern.
			Assert.True(Vector3.Distance(up.transform.position, p.transform.position) < 0.5f);
			Assert.True(p.GetComponent<PlayerMovement2>().LeftTavern);
		}

		// Takes the first door found in the stairs' room; its partner is in another room.
		Doors door = All(Room(up)).Find(t => t.GetComponent<Doors>() != null).GetComponent<Doors>();
		foreach (GameObject p in party) p.transform.position = door.transform.position;
		Game.Frames(2);
		// Players arrive 0.25 above the partner door, the camera moves to that door's room, and
		// the door glows yellow.
		foreach (GameObject p in party) Near(door.OtherDoor.transform.position + new Vector3(0, 0.25f, 0), p.transform.position);
		Assert.Same(Room(door.OtherDoor).gameObject, k.thecamotron.ThisRoom);
		Assert.Equal(Color.yellow, door.OtherDoor.GetComponent<Renderer>().material.GetColor("_Emission"));

		Game.Frames(30);
		foreach (GameObject p in party) p.transform.position = up.transform.position;
		Game.Frames(40);
		Assert.Equal(0, k.Floor);
		// Going back up to floor 0 turns floor 1 off, points the camera at the tavern and empties
		// the camera's player list.
		Assert.False(Room(up).parent.gameObject.activeSelf);
		Assert.Equal(k.thecamotron.vTavern, k.thecamotron.Target);
		foreach (GameObject p in party) Assert.True(Vector3.Distance(down.transform.position, p.transform.position) < 0.5f);
		Assert.Empty(k.thecamotron.Players);

		// One frame off the tavern door makes the step back onto it a fresh entry.
		foreach (GameObject p in party) p.transform.position = down.transform.position + new Vector3(-3, 0, 0);
		Game.Frames(1);
		foreach (GameObject p in party) p.transform.position = down.transform.position;
		Game.Frames(40);
		Assert.Equal(1, k.Floor);
		// Assert.Equal compares the arrays in order, so the camera must list the players in the
		// order FindGameObjectsWithTag gave them.
		Assert.Equal(party, k.thecamotron.Players);
		Game.NoExceptions();
	}

	// A spawner of the room has reported in; after 47 s a door flashes, at 50 s a small monster
	// of a shallower floor comes out of it, unless there is none (GetDoorSpawn gives null).
	[Theory]
	[InlineData(0, true)]
	[InlineData(5, false)]
	public void RoomSpawnerSendsASmallMonsterOutOfTheFlashingDoor(int ratMin, bool comes) {
		// On floors 0 to 5 the door spawn range is 0 up to at most 4. A rat from 0 always fits
		// that range, while a rat from 5 up never does, so GetDoorSpawn gives null.
		Kami k = Built(kami => kami.smallmonsters = new[] { DungeonScene.Monster("Rat", ratMin, 27) });
		Game.Hold("DownArrow");
		Game.Hold("X");
		Assert.False(k.Paused);
		// The room stands at x 200, apart from the built dungeon.
		GameObject room = DungeonScene.Obj("Room", null, 200, 0, 0);
		room.AddComponent<RoomSpawner>();
		// A door tile from Kami's Doors, placed in the room so that the room's spawner has a door
		// to use.
		GameObject tile = (GameObject)UnityEngine.Object.Instantiate(k.Doors[0], new Vector3(200, 0, 0), Quaternion.identity);
		tile.transform.parent = room.transform;
		Transform door = tile.transform.Find("Door");
		Game.Frames(1);
		// Sent by hand, as a spawner of the room would send it.
		room.SendMessage("Spawn");
		for (int i = 0; i < 92; i++) EngineHost.Frame(0.5f); // 46 s, in big steps
		int frames = 0;
		// Then single frames until the door glows yellow, at most 100 of them.
		while (door.GetComponent<Renderer>().material.GetColor("_Emission") != Color.yellow && frames < 100) { Game.Frames(1); frames++; }
		// The flash must come 0.9 to 1.2 s after the 46 s, so at about 47 s.
		Assert.InRange(frames * Game.Dt, 0.9f, 1.2f);
		Assert.Null(tile.transform.Find("Rat(Clone)"));
		// Seven steps of 0.5 s take the clock past 50 s.
		for (int i = 0; i < 7; i++) EngineHost.Frame(0.5f);
		Transform rat = tile.transform.Find("Rat(Clone)");
		Assert.Equal(comes, rat != null);
		// The rat comes out at an offset of (0, 0.25, -0.375) from the door.
		if (comes) Near(door.position + new Vector3(0, 0.25f, -0.375f), rat.position);
		Game.NoExceptions();
	}

	// Every half second one of howmany-1 monsters, then the party stops; with more than Max bad
	// guys about, none.
	[Theory]
	[InlineData(0, 4)]
	[InlineData(21, 0)]
	public void SpawnOverTimeMakesHowManyLessOneUnlessCrowded(int foes, int made) {
		Kami k = Game.Dungeon();
		// 21 BadGuy-tagged objects are taken as more than Max. With none, spawning runs.
		for (int i = 0; i < foes; i++) new GameObject("Foe").tag = "BadGuy";
		GameObject room = DungeonScene.Obj("Room", null, 0, 0, 0);
		spawnovertime s = DungeonScene.Obj("Spawner", room, 0, 0, 0).AddComponent<spawnovertime>();
		s.Spawns = new[] { k.nonmonsters[0] };
		s.PartyToStop = DungeonScene.Obj("Party", room, 0, 0, 0);
		ParticleEmitter party = s.PartyToStop.AddComponent<ParticleEmitter>();
		party.emit = true;
		// Eight steps of 0.6 s, 4.8 s in all, which is several half-second ticks.
		for (int i = 0; i < 8; i++) EngineHost.Frame(0.6f);
		// Clones named Crate(Clone) are counted anywhere under the room.
		Assert.Equal(made, All(room.transform).FindAll(t => t.name == "Crate(Clone)").Count);
		// The party stops emitting in both cases.
		Assert.False(party.emit);
		Game.NoExceptions();
	}

	/// <summary>
	/// Counts the Spawn messages a room receives.
	/// </summary>
	class SpawnCount : MonoBehaviour {
		public int n;
		void Spawn() { n++; }
	}

	// The scene's tiles: their spawn points fill floor 1 from Kami's tables, with monsters, things and items, and one tile is a lava pit.
	[Fact]
	public void Job15_TheScenesSpawnPointsFillFloorOne() {
		Kami k = Built(kami => kami.Tiles = new[] { kami.Tiles[1], kami.Tiles[1], kami.Tiles[2] }); // more spawn tiles than chance gives
		Transform floor = Floors(k)[0];
		// Enters floor 1, then turns on every room, so the spawn points of all rooms run and not
		// just those of the room first shown.
		k.ChangeFloor(1);
		foreach (Transform room in floor) room.gameObject.SetActive(true);
		Game.Frames(2);
		List<Transform> all = All(floor);
		// Clones only, so the monster came from a spawn point and is not a scene prefab.
		Assert.Contains(all, t => t.GetComponent<BadGuyMovement>() != null && t.name.EndsWith("(Clone)"));
		Assert.Contains(all, t => t.GetComponent<PickupItem>() != null || t.GetComponent<Crates>() != null);
		// HurtOnStay marks the lava pit.
		Assert.Contains(all, t => t.GetComponent<HurtOnStay>() != null);
		Game.NoExceptions();
	}

	// Evil spawners give a scary monster on any floor; on floor 0 the title monster, untagged.
	[Theory]
	[InlineData(true, 3, "Ghoul", "BadGuy")]
	[InlineData(false, 0, "Slime", "Untagged")]
	public void Job15_SpawnPutsItsMonsterOnTheSpotAndTellsTheRoom(bool evil, int floor, string monster, string tag) {
		Kami k = Game.Dungeon();
		k.Floor = floor;
		GameObject room = DungeonScene.Obj("Room", null, 0, 0, 0);
		SpawnCount count = room.AddComponent<SpawnCount>();
		GameObject tile = DungeonScene.Obj("Tile", room, 10, 0, 0);
		// The spawner is at (1,1,0) in a tile at (10,0,0), so (11,1,0) in the world, and the
		// monster is lowered to y 0.5.
		DungeonScene.Obj("Spawner", tile, 1, 1, 0).AddComponent<Spawn>().evil = evil;
		Game.Frames(1);
		Transform m = tile.transform.Find(monster + "(Clone)");
		Near(new Vector3(11, 0.5f, 0), m.position); // lowered by its capsule's centre
		Assert.Equal(tag, m.tag);
		// The room, two levels above the spawner, is told exactly once.
		Assert.Equal(1, count.n);
		Game.NoExceptions();
	}
}
