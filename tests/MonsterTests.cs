// Job 13 (monsters) and the rules of a monster's death drops, on real monsters built from the game's components;
// contacts come from the stand-in's physics where the objects are put.
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests {
	internal static GameObject P1 { get { return GameObject.Find("Player1"); } }

	// The game running in the tavern, with a room for the camera (Kami.intheroom needs one) around Player1.
	internal static GameObject Room() {
		Kami k = Game.Playing();
		GameObject room = DungeonScene.Obj("Room", null, -50, 0, 0);
		k.thecamotron.ThisRoom = room;
		return room;
	}

	// A trigger box child of parent holding T, width wide.
	internal static T Child<T>(GameObject parent, string name, float width = 1) where T : Component {
		GameObject g = DungeonScene.Obj(name, parent, 0, 0, 0);
		DungeonScene.Box(g, Vector3.zero, new Vector3(width, 1, 1), true);
		return g.AddComponent<T>();
	}

	static GameObject Part(BadGuyMovement b, string name) { return b.transform.Find(name).gameObject; }

	// A monster part's trigger box made width wide: how far the monster sees (Aggro) or reaches (AttackBox).
	static void Widen(BadGuyMovement b, string part, float width) { Part(b, part).GetComponent<BoxCollider>().size = new Vector3(width, 1, 1); }

	// Puts g dx right of m: the stand-in's physics reports the boxes that then touch from its next step.
	static void Near(GameObject g, Component m, float dx) { g.transform.position = m.transform.position + new Vector3(dx, 0, 0); }

	[Fact]
	public void Job13_MonsterWaitsWandersChasesAndHurtsAPlayer() {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Slime", -4);
		Widen(b, "Aggro", 5);
		Widen(b, "AttackBox", 1.5f);
		b.waittime = 0.1f;
		b.pacetime = 0.2f;
		b.sapconfuse = true;
		b.sapamt = 3;
		bool wandered = false;
		for (int i = 0; i < 40; i++) {
			Game.Frames(1);
			wandered |= b.phase == 1 && b.rigidbody.velocity.x != 0;
		}
		Assert.True(wandered);
		Near(P1, b, 2); // in its sight, out of its reach
		Game.Frames(1);
		Assert.Equal(2, b.phase);
		Assert.Same(P1, b.Target);
		float v = b.rigidbody.velocity.x;
		Game.Frames(5);
		Assert.True(b.rigidbody.velocity.x > v);
		Assert.True(Part(b, "AttackBox").activeSelf);
		PlayerMovement2 p = P1.GetComponent<PlayerMovement2>();
		for (int i = 0; i < 200 && p.HP == 15; i++) Game.Frames(1); // it comes up to the player, who stays in its attack box
		Assert.True(p.HP < 15);
		Assert.True(p.Confusion);
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_XpSapperLeavesAFreshPlayerAtLevelOne() {
		BadGuyMovement b = DungeonScene.Monster(Room(), "Slime", -4);
		Widen(b, "Aggro", 5);
		Widen(b, "AttackBox", 1.5f);
		b.sapxp = true;
		b.sapamt = 3;
		Near(P1, b, 1);
		PlayerMovement2 p = P1.GetComponent<PlayerMovement2>();
		for (int i = 0; i < 200 && p.HP == 15; i++) Game.Frames(1);
		Game.Frames(5);
		Assert.True(p.HP < 15);
		Assert.Equal(20, p.XPMax());
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_ParentAgroLuresAClingerThatLetsGoOfAGhost() {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Leech", -2);
		b.attachandslow = true;
		GameObject bait = DungeonScene.Obj("Bait", room, -6, 0.5f, 0);
		Child<parentAgro>(bait, "Lure");
		Game.Frames(30);
		Near(bait, b, -0.5f); // the lure is laid by the leech
		Game.Frames(1);
		Assert.Same(bait, b.Target);
		Near(P1, b, 0.8f); // a player in the lured leech's attack box
		Game.Frames(2);
		PlayerMovement2 p = P1.GetComponent<PlayerMovement2>();
		Assert.Equal(5, b.phase);
		Assert.Same(P1.transform, b.transform.parent);
		Assert.Equal(4, p.islow);
		P1.SendMessage("Hurt", 100);
		Assert.Equal("Ghost", P1.tag);
		Game.Frames(1);
		Assert.Equal(0, b.phase);
		Assert.Null(b.transform.parent);
		Assert.Equal(0, p.islow);
		Game.NoExceptions();
	}

	// Each dropped thing of the room: the gold it is worth, and how many XP and orbs.
	static int[] Drops(GameObject room) {
		int gold = 0, xp = 0, orbs = 0, items = 0;
		foreach (Transform t in room.transform) {
			CoinGet c = t.GetComponent<CoinGet>();
			if (c != null) gold += c.amt;
			if (t.name == "XP(Clone)") xp++;
			if (t.GetComponent<Orb>() != null) orbs++;
			if (t.name == "Potion(Clone)") items++;
		}
		return new[] { gold, xp, orbs, items };
	}

	[Fact]
	public void Job13_GoodGuyKillsABadGuyWhoDropsXpGoldItemAndAnOrbForTheGhost() {
		GameObject room = Room();
		BadGuyMovement good = DungeonScene.Monster(room, "Knight", -2);
		BadGuyMovement bad = DungeonScene.Monster(room, "Rat", -4);
		Part(good, "Aggro").GetComponent<evilHitBox>().good = true;
		good.HP = 10; // lives through the rat's bite
		bad.HP = 1;
		bad.XP = 3;
		bad.Gold = 25;
		bad.DropItem = new[] { Kami.Inst.potionz[0] };
		foreach (string n in new[] { "Player2", "Player3", "Player4" }) GameObject.Find(n).transform.position = new Vector3(-56, 0.5f, 0); // off the stairs
		P1.SendMessage("Hurt", 100);
		Game.Frames(1);
		good.SendMessage("SetGoodness", true);
		Game.Frames(30);
		Near(bad.gameObject, good, -0.9f); // the rat runs into the knight
		Game.Frames(1);
		Assert.Same(bad.gameObject, good.Target);
		Game.Frames(12);
		Assert.True(bad == null);
		Assert.Equal(new[] { 25, 3, 1, 1 }, Drops(room));
		GameObject orb = room.transform.Cast<Transform>().First(t => t.GetComponent<Orb>() != null).gameObject;
		orb.transform.position = P1.transform.position + new Vector3(0, 1.25f, 0); // on the ghost's capsule, above its controller
		Game.Frames(1);
		Assert.Equal(1, P1.GetComponent<PlayerMovement2>().orbs);
		Assert.True(orb == null);
		Game.NoExceptions();
	}

	// The gold left is dropped as gems, coins and small coins worth it all; orbs only for ghosts.
	[Theory]
	[InlineData(0, true, false, false, 1)]
	[InlineData(11, true, true, false, 0)]
	[InlineData(150, true, false, true, 0)]
	[InlineData(1000, false, false, false, 0)]
	public void HitDeathDropsItsGoldAndAnOrbOnlyWhileAGhostWaits(int gold, bool ghost, bool good, bool noOrb, int orbs) {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Rat", -2);
		b.Gold = gold;
		b.good = good;
		b.noOrb = noOrb;
		if (ghost) new GameObject("Spook").tag = "Ghost";
		Game.Frames(1);
		b.SendMessage("Hit", 5);
		Game.Frames(1);
		Assert.False(b == null);
		Game.Frames(5);
		Assert.True(b == null);
		int[] d = Drops(room);
		Assert.Equal(gold, d[0]);
		Assert.Equal(orbs, d[2]);
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_UnicornChargesUpThenSpeedsAlongItsFacingLeavingARainbow() {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Unicorn", -3);
		Widen(b, "Aggro", 7); // Player1 in sight, 3 away
		b.transform.Find("Ani/special").GetComponent<Ani>().once = true;
		IamAUnicorn u = b.gameObject.AddComponent<IamAUnicorn>();
		u.chargetime = 0.2f;
		u.cooltime = 1;
		u.chargespeed = 0.5f;
		u.uc = Child<UnicornCharge>(b.gameObject, "Charge", 7);
		u.uc.rainbow = DungeonScene.Obj("Rainbow", b.gameObject, 0, 0, 0);
		u.uc.rainbow.SetActive(false);
		Game.Frames(1);
		Assert.True(u.chargeup);
		for (int i = 0; i < 30 && !u.chargin; i++) Game.Frames(1);
		Assert.True(u.chargin);
		Assert.True(u.uc.rainbow.activeSelf);
		Assert.True(b.face > 0);
		float v = b.rigidbody.velocity.x;
		Game.Frames(5);
		Assert.True(b.rigidbody.velocity.x > v + 1);
		Game.Frames(10);
		Assert.False(u.chargin);
		Assert.True(u.coolin);
		Assert.False(u.uc.rainbow.activeSelf);
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_SummonerCallsItsMinionsWhenAPlayerComes() {
		GameObject room = Room();
		BadGuyMovement boss = DungeonScene.Monster(room, "Ogre", -3);
		boss.transform.Find("Ani/atk2").GetComponent<Ani>().once = true;
		SpawnMinions sm = boss.gameObject.AddComponent<SpawnMinions>();
		sm.Minion = new[] { DungeonScene.Prefab(DungeonScene.Monster(null, "Minion", 0).gameObject) };
		sm.MaxMinions = 3; // each minion counted once, as it reports through AddMinion
		sm.timechecks = 0.1f;
		sm.AutoAtk = true;
		Child<SummonBox>(boss.gameObject, "Summon", 7); // Player1, 3 away, is in it
		Game.Frames(1);
		bool summoning = false;
		for (int i = 0; i < 30; i++) {
			Game.Frames(1);
			summoning |= boss.phase == 6;
		}
		Game.Frames(100);
		BadGuyMovement[] minions = room.transform.Cast<Transform>().Where(t => t.name == "Minion(Clone)").Select(t => t.GetComponent<BadGuyMovement>()).ToArray();
		Assert.True(summoning);
		Assert.NotEqual(6, boss.phase);
		Assert.Equal(3, minions.Length);
		Assert.Same(P1, minions[2].Target);
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_DeaggroKindMakesPeaceAndDeAggroColliderDropsTheTarget() {
		GameObject room = Room();
		// Both stand against Player1, on either side.
		BadGuyMovement slime = DungeonScene.Monster(room, "Slime", -0.9f), bat = DungeonScene.Monster(room, "Bat", 0.9f);
		Game.Frames(1);
		Assert.Same(P1, bat.Target);
		GameObject kind = DungeonScene.Obj("Perfume", room, 0, 0.5f, 0); // a cloud over both
		DungeonScene.Box(kind, Vector3.zero, new Vector3(4, 1, 1), true);
		kind.AddComponent<DeaggroKind>().kind = "Bat";
		Game.Frames(1);
		Assert.Same(P1, slime.Target);
		Assert.Null(bat.Target);
		Object.Destroy(kind); // the cloud is gone; the bat flies off and back into Player1
		Near(bat.gameObject, P1.transform, -3);
		Game.Frames(1);
		Near(bat.gameObject, P1.transform, 0.9f);
		Game.Frames(1);
		Assert.Null(bat.Target);
		GameObject wall = DungeonScene.Obj("Wall", room, 0, 0, 0);
		wall.AddComponent<DeAggroCollider>();
		DungeonScene.Box(wall, Vector3.zero, new Vector3(0.2f, 1, 1), false);
		Near(wall, slime, 0.4f); // against the slime
		Game.Frames(1);
		Assert.Null(slime.Target);
		Assert.Equal(1, slime.phase);
		Game.NoExceptions();
	}
}
