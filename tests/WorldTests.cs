// Jobs 16 (shops) and 17 (hazards and world objects), and the rules of Kami's distinct draws behind the door layout.
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests {
	static GameObject P1 { get { return MonsterTests.P1; } }
	static PlayerMovement2 Pm { get { return P1.GetComponent<PlayerMovement2>(); } }
	static Collider Col(GameObject g) { return g.GetComponent<Collider>(); }

	// One of the scene's NPC rooms (0 shop, 1 gamble, 2 smith) in the tavern, its left end at x; its Start runs
	// (a shop's with a sword of floors swordMin..27 as Kami's one weapon).
	static GameObject NpcRoom(int i, float x, int swordMin = 0) {
		GameObject room = MonsterTests.Room();
		Kami.Inst.weapons = new[] { DungeonScene.Sword(swordMin, 27) };
		GameObject t = (GameObject)Object.Instantiate(Kami.Inst.NPCRoom[i], new Vector3(x, 0, 0), Quaternion.identity);
		t.transform.parent = room.transform;
		Game.Frames(1);
		return t;
	}

	// Player1 steps into (or back out of) a trigger; the stand-in reports the contact in the frames run.
	static void StepTo(Vector3 at, int frames = 3) {
		P1.transform.position = at;
		Game.Frames(frames);
	}

	// A shop selling a sword of floors min..27; its Start prices it.
	static shopitem ItemShop(int min) {
		return NpcRoom(0, -56, min).transform.Find("Shop/Box").GetComponent<shopitem>();
	}

	[Fact]
	public void Job16_ItemShopSellsASwordAtItsLevelsPrice() {
		shopitem box = ItemShop(6);
		Assert.Equal("280g", box.shoptxt.text);
		Assert.False(Col(box.MyThing).enabled);
		Pm.Gold = 300;
		StepTo(box.transform.position);
		Assert.Equal(20, Pm.Gold);
		Assert.False(box.gameObject.activeSelf);
		Assert.Contains(Here.Inv.Stuff, g => g.name == "Sword(Clone)");
		Game.NoExceptions();
	}

	// A player short of gold: nothing is bought and the gold stays; the price grows with the level, clamped at 100..1000.
	[Theory]
	[InlineData(0, 99, "100g")]
	[InlineData(26, 999, "1000g")]
	[InlineData(30, 0, "1000g")]
	public void ShopRefusesAPlayerShortOfGold(int min, int gold, string price) {
		shopitem box = ItemShop(min);
		Pm.Gold = gold;
		StepTo(box.transform.position);
		Assert.Equal(price, box.shoptxt.text);
		Assert.Equal(gold, Pm.Gold);
		Assert.True(box.gameObject.activeSelf);
		Assert.False(Col(box.MyThing).enabled);
		Game.NoExceptions();
	}

	[Fact]
	public void Job16_GambleSellsThreeCratesOfWhichOneOpensToACoin() {
		Gamble g = NpcRoom(1, -56).transform.Find("Gamble").GetComponent<Gamble>();
		g.insides = new[] { Kami.Inst.coin, Kami.Inst.coin, Kami.Inst.coin };
		Vector3 away = P1.transform.position;
		Pm.Gold = 40;
		StepTo(g.transform.position);
		Assert.Equal(40, Pm.Gold);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Stuff"));
		StepTo(away);
		Game.Frames(60);
		Pm.Gold = 60;
		StepTo(g.transform.position);
		Assert.Equal(10, Pm.Gold);
		Assert.False(g.text.activeSelf);
		GameObject[] crates = GameObject.FindGameObjectsWithTag("Stuff");
		Assert.Equal(3, crates.Length);
		Game.Hold("RightArrow"); // facing the middle crate,
		Game.Hold("X"); // a swing of the stick breaks it
		Game.Frames(10);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Stuff"));
		Assert.True(g.text.activeSelf);
		GameObject coin = GameObject.Find("Tiny Coin(Clone)");
		Game.Frames(30);
		StepTo(coin.transform.position);
		Assert.Equal(20, Pm.Gold);
		Assert.True(coin == null);
		Game.NoExceptions();
	}

	// Frames until the smith has walked up to the buyer and upgraded (at most 10 s).
	static void Reach(Blacksmith bs) {
		for (int i = 0; i < 500 && bs.Upgradin; i++) Game.Frames(1);
	}

	[Fact]
	public void Job16_BlacksmithUpgradesTheHeldItemOrRefunds() {
		GameObject t = NpcRoom(2, -56);
		Blacksmith bs = t.transform.Find("Smith").GetComponent<Blacksmith>();
		BadGuyMovement smith = bs.GetComponent<BadGuyMovement>();
		BuyanUpgrade counter = t.transform.Find("Counter").GetComponent<BuyanUpgrade>();
		Vector3 away = P1.transform.position;
		Game.Frames(110);
		Assert.Same(bs.Anvil, smith.Target);
		int str = Pm.HeldItem.GetComponent<ItemStat>().Str;
		Pm.Gold = 350;
		StepTo(counter.transform.position);
		Assert.Equal(50, Pm.Gold);
		Reach(bs);
		Assert.Equal(str + 1, Pm.HeldItem.GetComponent<ItemStat>().Str); // the held item, remade after the upgrade, keeps it
		Assert.Equal(50, Pm.Gold);
		Assert.Same(bs.Anvil, smith.Target);
		StepTo(away);
		Object.Destroy(Pm.HeldItem.GetComponent<ItemStat>()); // a held thing that cannot be upgraded
		Game.Frames(110);
		Pm.Gold = 300;
		bs.WhoToUpgrade = null;
		StepTo(counter.transform.position);
		Reach(bs);
		Assert.Same(P1, bs.WhoToUpgrade); // bought,
		Assert.Equal(300, Pm.Gold); // and refunded
		Game.NoExceptions();
	}

	[Fact]
	public void Job17_FireLavaHurtsOncePerTickSetsAlightAndWaterKillsTheFlame() {
		GameObject room = MonsterTests.Room();
		HurtOnStay lava = DungeonScene.Thing<HurtOnStay>(room, "Lava", -3);
		lava.dmg = 2;
		lava.lavatime = 0.5f;
		lava.Fire = true;
		lava.Burning = new GameObject("Flame");
		lava.Burning.tag = "fire";
		DungeonScene.Sphere(DungeonScene.Prefab(lava.Burning), true);
		wash water = DungeonScene.Thing<wash>(room, "Water", -6);
		Game.Frames(1);
		StepTo(lava.transform.position, 1);
		Assert.Equal(0.5f, P1.GetComponent<lavatick>().lavatime);
		Game.Frames(2);
		int hp = Pm.HP;
		Assert.True(hp < 15);
		Assert.Equal(lava.name, Pm.LastHitBy);
		Game.Frames(20);
		Assert.Equal(hp, Pm.HP);
		Game.Frames(10);
		Assert.Equal(hp - 2, Pm.HP);
		Burnin burn = P1.GetComponent<Burnin>();
		Assert.True(burn.onfire);
		GameObject flame = P1.transform.Find("Flame(Clone)").gameObject;
		StepTo(water.transform.position, 2);
		Assert.True(flame == null);
		burn.t = 7.99f;
		Game.Frames(1);
		Assert.False(burn.onfire);
		StepTo(lava.transform.position, 2);
		Assert.True(burn.onfire);
		Assert.NotNull(P1.transform.Find("Flame(Clone)"));
		Game.NoExceptions();
	}

	[Fact]
	public void Job17_FieldsLiftPushAndCarryBodies() {
		Game.Fresh();
		GameObject barrel = DungeonScene.Obj("Barrel", null, 0, 0, 0);
		barrel.tag = "Stuff";
		barrel.layer = 3;
		DungeonScene.Box(barrel, Vector3.zero, new Vector3(1, 1, 1), false);
		DungeonScene.Box(DungeonScene.Obj("Floor", null, 0, -1, 0), Vector3.zero, new Vector3(40, 1, 4), false);
		Rigidbody body = barrel.AddComponent<Rigidbody>();
		body.mass = 2;
		GlowLift lift = DungeonScene.Thing<GlowLift>(null, "Lift", 0);
		lift.lift = 4;
		DungeonScene.Thing<pushout>(null, "Vent", 0);
		// Two fields laid over each other: the barrel enters the second while the first already carries it.
		ForceField field = DungeonScene.Thing<ForceField>(null, "Field", 5);
		DungeonScene.Thing<ForceField>(null, "Field", 5);
		field.v = new Vector3(0, 0.1f, 0);
		Game.Frames(1);
		Assert.Equal(16, field.gameObject.layer);
		Game.Frames(1);
		Assert.Equal(new Vector3(0, 2, -1), body.velocity);
		barrel.transform.position = new Vector3(5, 0, 0);
		Game.Frames(1);
		Assert.Equal(15, barrel.layer);
		Assert.False(body.useGravity);
		Assert.Equal(Vector3.zero, body.velocity);
		float y = barrel.transform.position.y;
		Game.Frames(1);
		Assert.Equal(y + 0.1f, barrel.transform.position.y, 4);
		barrel.transform.position = new Vector3(-5, y, 0);
		Game.Frames(1);
		Assert.Equal(3, barrel.layer);
		Assert.True(body.useGravity);
		Game.NoExceptions();
	}

	// The box falls from height h onto the floor (the stand-in reports the impact).
	static void Drop(GameObject box, float h) {
		box.transform.position = new Vector3(box.transform.position.x, h, 0);
		Game.Frames(50);
	}

	[Fact]
	public void Job17_APushedBoxKnocksWithASoundOnlyAfterSettling() {
		Game.Fresh();
		GameObject box = DungeonScene.Obj("Box", null, 0, 0, 0);
		DungeonScene.Box(box, Vector3.zero, new Vector3(1, 1, 1), false);
		DungeonScene.Box(DungeonScene.Obj("Floor", null, 0, -1, 0), Vector3.zero, new Vector3(40, 1, 4), false);
		Rigidbody body = box.AddComponent<Rigidbody>();
		body.mass = 2;
		box.AddComponent<BoxSound>();
		GameObject mover = DungeonScene.Obj("Mover", null, -1, 0, 0);
		CharacterController walk = mover.AddComponent<CharacterController>();
		walk.height = 1;
		mover.AddComponent<RBPush>();
		Game.Frames(1);
		walk.Move(new Vector3(0.6f, -0.4f, 0)); // stopped by the floor and the box, moving down: no push
		Assert.Equal(Vector3.zero, body.velocity);
		Vector3 up = new Vector3(1, 0.5f, 0);
		walk.Move(up); // rising beside the box, stopped by it: pushed sideways only
		Assert.Equal(new Vector3(up.normalized.x, 0, 0), body.velocity);
		Drop(box, 3); // a hard knock while it settles: silent
		Assert.False(box.audio.isPlaying);
		Game.Frames(751);
		Drop(box, 0.02f); // a soft one
		Assert.False(box.audio.isPlaying);
		Drop(box, 3);
		Assert.True(box.audio.isPlaying);
		Game.NoExceptions();
	}

	// A thing that a swing can hit: a solid box held still by a kinematic body.
	static T Solid<T>(GameObject parent, string name, float x) where T : Component {
		T t = DungeonScene.Thing<T>(parent, name, x);
		Col(t.gameObject).isTrigger = false;
		t.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		return t;
	}

	[Fact]
	public void Job17_TouchedThingsVanishOrTurnIntoOthers() {
		GameObject room = MonsterTests.Room(); // Player1 at the room's x 0, facing left
		GameObject junk = DungeonScene.Obj("Junk", room, 4.5f, 0.5f, 0); // in the pit and the bubble at once
		DungeonScene.Sphere(junk, false);
		junk.AddComponent<Rigidbody>().isKinematic = true;
		DungeonScene.Thing<Eater>(room, "Pit", 4);
		DeleteOnHit del = DungeonScene.Thing<DeleteOnHit>(room, "Bubble", 5);
		GameObject shelf = DungeonScene.Obj("Shelf", room, -1.2f, 0, 0);
		ActivateOnHit vase = Solid<ActivateOnHit>(shelf, "Vase", 0);
		vase.Other = DungeonScene.Prefab(new GameObject("Shards"));
		BomblingExploder bomb = Solid<BomblingExploder>(room, "Bombling", -1.2f);
		bomb.fiz = DungeonScene.Obj("Fuse", bomb.gameObject, 0, 0, 0);
		bomb.fiz.SetActive(false);
		bomb.explosion = DungeonScene.Prefab(new GameObject("Boom"));
		bomb.tim = 0.5f;
		Game.Frames(1);
		Assert.True(junk == null);
		Game.Hold("X");
		Game.Frames(1); // the stick's swing hits the vase and the bombling
		Assert.True(vase == null);
		GameObject shards = GameObject.Find("Shards(Clone)");
		Assert.Same(shelf.transform, shards.transform.parent);
		Assert.Equal(new Vector3(-51.2f, 0.5f, 0), shards.transform.position);
		Assert.True(bomb.fiz.activeSelf);
		Assert.False(del == null);
		P1.transform.position = new Vector3(-44.3f, 0.5f, 0);
		Game.Frames(1);
		Assert.True(del == null);
		Game.Frames(25);
		Assert.True(bomb == null);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		Game.NoExceptions();
	}

	[Fact]
	public void Job17_SwitchesRaiseTheFloorWithAShakeAndLightTheFire() {
		Game.Fresh();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		GameObject floor = DungeonScene.Obj("Floor", null, 0, 1, 0);
		floor.AddComponent<AudioSource>();
		moveFloorSwitch sw = floor.AddComponent<moveFloorSwitch>();
		Fireswitch fire = DungeonScene.Thing<Fireswitch>(null, "Brazier", 3);
		fire.L = DungeonScene.Obj("Glow", fire.gameObject, 0, 1, 0).AddComponent<Light>();
		fire.P = fire.gameObject.AddComponent<ParticleEmitter>();
		Switch lever = DungeonScene.Thing<Switch>(null, "Switch", 0);
		lever.Flicked = new[] { floor, fire.gameObject };
		GameObject player = DungeonScene.Obj("Player", null, -3, 0, 0);
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<CapsuleCollider>(); // with its body, both enter the switch at once, as a player's do: one flip
		player.AddComponent<Rigidbody>().isKinematic = true;
		Game.Frames(1);
		Assert.False(fire.L.gameObject.activeSelf);
		player.transform.position = lever.transform.position;
		Game.Frames(25);
		Assert.InRange(floor.transform.position.y, 1.01f, 1.12f);
		Assert.Null(cam.GetComponent<iTweenShake>());
		Game.Frames(26);
		Assert.Equal(1.125f, floor.transform.position.y, 4);
		Assert.NotNull(cam.GetComponent<iTweenShake>());
		Assert.True(fire.P.emit);
		Assert.True(fire.L.gameObject.activeSelf);
		Assert.True(fire.audio.isPlaying);
		player.transform.position = new Vector3(-3, 0, 0); // off the switch, and back on
		Game.Frames(1);
		player.transform.position = lever.transform.position;
		Game.Frames(51);
		Assert.False(fire.P.emit);
		Assert.Equal(1f, floor.transform.position.y, 4);
		Game.NoExceptions();
	}

	[Fact]
	public void Job17_StartupObjectsHideAndTheSessionOutlivesAReload() {
		Game.Fresh();
		EngineHost.RegisterScene("Next", () => new GameObject("NextThing"));
		GameObject plate = DungeonScene.Obj("Plate", null, 0, 0, 0);
		DungeonScene.Box(plate, Vector3.zero, new Vector3(1, 1, 1), false);
		plate.AddComponent<test>();
		GameObject hidden = DungeonScene.Obj("Hidden", null, 0, 0, 0);
		hidden.AddComponent<Disableonstart>();
		GameObject session = new GameObject("Session");
		session.AddComponent<Session>();
		Game.Frames(1);
		Assert.False(Col(plate).enabled);
		Assert.False(hidden.activeSelf);
		Application.LoadLevel("Next");
		Game.Frames(1);
		Assert.True(plate == null);
		Assert.False(session == null);
		Assert.NotNull(GameObject.Find("NextThing"));
		Game.NoExceptions();
	}

	[Fact]
	public void Job17_TimeMachineTakesAnEmptyHandedTravellerAndFades() {
		GameObject room = MonsterTests.Room();
		GameObject machine = DungeonScene.Obj("TimeMachine", room, -5, 0.5f, 0);
		DungeonScene.Look(machine);
		DungeonScene.Thing<IAmATimeMachine>(machine, "Door", 0);
		BadGuyMovement t = DungeonScene.Monster(room, "Traveller", -2);
		t.TimeTravel = machine;
		t.ThingIDrop = Kami.Inst.coin;
		Game.Frames(1);
		t.SendMessage("SetGoodness", true);
		Vector3 away = t.transform.position;
		t.transform.position = machine.transform.position; // into the door, still holding the coin
		Game.Frames(1);
		Assert.False(t == null);
		t.SendMessage("ItemGet", DungeonScene.Obj("Watch", room, 1, 0.5f, 0));
		Assert.Same(machine, t.Target);
		Assert.NotNull(room.transform.Find("Coin(Clone)"));
		t.transform.position = away; // out, and back in empty-handed
		Game.Frames(1);
		t.transform.position = machine.transform.position;
		Game.Frames(75);
		Assert.True(t == null);
		Assert.InRange(machine.renderer.material.color.a, 0.4f, 0.6f);
		Game.Frames(110);
		Assert.True(machine == null);
		Game.NoExceptions();
	}

	[Fact]
	public void Job17_TakingTheTreasureMakesEachSpawnerSpawnOnceMore() {
		MonsterTests.Room();
		GameObject room = DungeonScene.Obj("Room", DungeonScene.Obj("FloorX", null, -50, 0, 10), 0, 0, 0);
		Spawn[] spawners = Enumerable.Range(0, 30).Select(i => DungeonScene.Obj("Spawn", room, i, 1, 0).AddComponent<Spawn>()).ToArray();
		respawntrig chest = DungeonScene.Thing<respawntrig>(null, "Chest", -53);
		Game.Frames(1);
		Transform first = room.transform.Find("Slime(Clone)");
		Assert.Equal(0.5f, first.position.y, 2);
		Assert.Equal("Untagged", first.tag);
		Assert.Equal(60, room.transform.childCount);
		Assert.False(Kami.Inst.GotTheTreasure);
		StepTo(chest.transform.position, 1);
		Assert.True(Kami.Inst.GotTheTreasure);
		for (int i = 0; i < 2; i++) {
			room.SetActive(false);
			Game.Frames(1);
			room.SetActive(true);
			Game.Frames(1);
		}
		Assert.All(spawners, s => Assert.True(s.secondspawn));
		Assert.InRange(room.transform.childCount, 61, 90);
		Game.NoExceptions();
	}

	static System.Collections.Generic.IEnumerable<Transform> Under(Transform t) {
		foreach (Transform c in t) {
			yield return c;
			foreach (Transform d in Under(c)) yield return d;
		}
	}

	// Kami.RandomNR and RandomButNotThese: the doors of a room take distinct tiles, the stairs a tile
	// no door took, and the up stairs, down stairs (or treasure) and orbital platform distinct rooms.
	[Theory]
	[InlineData(3, 4)]
	[InlineData(4, 8)]
	public void DoorsAndStairsTakeDistinctTilesAndRooms(int minSize, int maxSize) {
		Game.Fresh();
		DungeonScene.Build();
		Kami k = GameObject.Find("Kami").GetComponent<Kami>();
		k.minRoomSize = minSize;
		k.maxRoomSize = maxSize;
		Game.Frames(2);
		GameObject up = k.TavernDoor.GetComponent<Stairs>().OtherDoor;
		for (int f = 1; f <= 27; f++) {
			Transform floor = up.transform.parent.parent.parent;
			Assert.Equal("Floor" + f, floor.name);
			int ups = 0, downs = 0;
			foreach (Transform room in floor) {
				Transform[] tiles = room.Cast<Transform>().ToArray();
				int u = tiles.Count(t => t.Find("StairsUp") != null);
				int d = tiles.Count(t => t.Find("StairsDown") != null || t.name == "Treasure");
				int doors = tiles.Count(t => t.Find("Door") != null);
				Assert.InRange(doors, 1, 2);
				if (u + d > 0) {
					Assert.Equal(1, u + d);
					Assert.Equal(2, doors);
				}
				ups += u;
				downs += d;
			}
			Assert.Equal(1, ups);
			Assert.Equal(f == 26 ? 2 : 1, downs);
			Transform down = Under(floor).FirstOrDefault(t => t.name == "StairsDown");
			up = down == null ? null : down.GetComponent<Stairs>().OtherDoor;
		}
		Game.NoExceptions();
	}
}
