// Job 13 (monsters) and the rules of a monster's death drops, on real monsters built from the game's components.
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests {
	internal static GameObject P1 { get { return GameObject.Find("Player1"); } }
	internal static Collider Col(GameObject g) { return g.GetComponent<Collider>(); }

	// The game running in the tavern, with a room for the camera (Kami.intheroom needs one) around Player1.
	internal static GameObject Room() {
		Kami k = Game.Playing();
		GameObject room = DungeonScene.Obj("Room", null, -50, 0, 0);
		k.thecamotron.ThisRoom = room;
		return room;
	}

	// A trigger box child of parent holding T.
	internal static T Child<T>(GameObject parent, string name) where T : Component {
		GameObject g = DungeonScene.Obj(name, parent, 0, 0, 0);
		DungeonScene.Box(g, Vector3.zero, new Vector3(1, 1, 1), true);
		return g.AddComponent<T>();
	}

	static GameObject Part(BadGuyMovement b, string name) { return b.transform.Find(name).gameObject; }

	[Fact]
	public void Job13_MonsterWaitsWandersChasesAndHurtsAPlayer() {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Slime", -2);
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
		Game.Touch(Part(b, "Aggro"), "OnTriggerEnter", Col(P1));
		Assert.Equal(2, b.phase);
		Assert.Same(P1, b.Target);
		float v = b.rigidbody.velocity.x;
		Game.Frames(5);
		Assert.True(b.rigidbody.velocity.x > v);
		Assert.True(Part(b, "AttackBox").activeSelf);
		Game.Touch(Part(b, "AttackBox"), "OnTriggerStay", Col(P1));
		PlayerMovement2 p = P1.GetComponent<PlayerMovement2>();
		Assert.True(p.HP < 15);
		Assert.True(p.Confusion);
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_ParentAgroLuresAClingerThatLetsGoOfAGhost() {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Leech", -2);
		b.attachandslow = true;
		GameObject bait = DungeonScene.Obj("Bait", room, -3, 0.5f, 0);
		Child<parentAgro>(bait, "Lure");
		Game.Frames(30);
		Game.Touch(bait.transform.Find("Lure").gameObject, "OnTriggerEnter", Col(b.gameObject));
		Assert.Same(bait, b.Target);
		Game.Frames(1);
		Game.Touch(Part(b, "AttackBox"), "OnTriggerStay", Col(P1));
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
		bad.HP = 1;
		bad.XP = 3;
		bad.Gold = 25;
		bad.DropItem = new[] { Kami.Inst.potionz[0] };
		GameObject p2 = GameObject.Find("Player2");
		p2.SendMessage("Hurt", 100);
		Game.Frames(1);
		good.SendMessage("SetGoodness", true);
		Game.Frames(30);
		Game.Touch(Part(good, "Aggro"), "OnTriggerEnter", Col(bad.gameObject));
		Assert.Same(bad.gameObject, good.Target);
		Game.Frames(1);
		Game.Touch(Part(good, "AttackBox"), "OnTriggerStay", Col(bad.gameObject));
		Game.Frames(10);
		Assert.True(bad == null);
		Assert.Equal(new[] { 24, 3, 1, 1 }, Drops(room));
		GameObject orb = room.transform.Cast<Transform>().First(t => t.GetComponent<Orb>() != null).gameObject;
		Game.Touch(orb, "OnTriggerEnter", Col(p2));
		Game.Frames(1);
		Assert.Equal(1, p2.GetComponent<PlayerMovement2>().orbs);
		Assert.True(orb == null);
		Game.NoExceptions();
	}

	// The gold left is dropped as gems, coins and small coins worth it all but at most one; orbs only for ghosts.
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
		Assert.InRange(d[0], gold - 1, gold);
		Assert.Equal(orbs, d[2]);
		Game.NoExceptions();
	}

	[Fact]
	public void Job13_UnicornChargesUpThenSpeedsAlongItsFacingLeavingARainbow() {
		GameObject room = Room();
		BadGuyMovement b = DungeonScene.Monster(room, "Unicorn", -3);
		b.transform.Find("Ani/special").GetComponent<Ani>().once = true;
		IamAUnicorn u = b.gameObject.AddComponent<IamAUnicorn>();
		u.chargetime = 0.2f;
		u.cooltime = 1;
		u.chargespeed = 0.5f;
		u.uc = Child<UnicornCharge>(b.gameObject, "Charge");
		u.uc.rainbow = DungeonScene.Obj("Rainbow", b.gameObject, 0, 0, 0);
		u.uc.rainbow.SetActive(false);
		Game.Frames(1);
		Game.Touch(Part(b, "Aggro"), "OnTriggerEnter", Col(P1));
		Game.Touch(u.uc.gameObject, "OnTriggerEnter", Col(P1));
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
		Child<SummonBox>(boss.gameObject, "Summon");
		Game.Frames(1);
		Game.Touch(boss.transform.Find("Summon").gameObject, "OnTriggerEnter", Col(P1));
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
		BadGuyMovement slime = DungeonScene.Monster(room, "Slime", -2), bat = DungeonScene.Monster(room, "Bat", -4);
		GameObject kind = DungeonScene.Obj("Perfume", room, -3, 0.5f, 0);
		kind.AddComponent<DeaggroKind>().kind = "Bat";
		GameObject wall = DungeonScene.Obj("Wall", room, -5, 0.5f, 0);
		wall.AddComponent<DeAggroCollider>();
		Game.Frames(1);
		Game.Touch(Part(slime, "Aggro"), "OnTriggerEnter", Col(P1));
		Game.Touch(Part(bat, "Aggro"), "OnTriggerEnter", Col(P1));
		Game.Touch(kind, "OnTriggerEnter", Col(slime.gameObject));
		Game.Touch(kind, "OnTriggerEnter", Col(bat.gameObject));
		Assert.Same(P1, slime.Target);
		Assert.Null(bat.Target);
		Game.Touch(Part(bat, "Aggro"), "OnTriggerEnter", Col(P1));
		Assert.Null(bat.Target);
		wall.SendMessage("OnCollisionEnter", new Collision { collider = Col(slime.gameObject) });
		Assert.Null(slime.Target);
		Assert.Equal(1, slime.phase);
		Game.NoExceptions();
	}
}
