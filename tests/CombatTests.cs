// Jobs 11 and 12 (melee, ranged) and Kami's damage rules, through the example's Dungeon scene.
using UnityEngine;
using Xunit;

public class CombatTests {
	// A monster of the scene's kind beside Player1 that can be hit, held where it was put (trapped, weightless), both
	// near the room's left end and off its back where the doors push monsters out: 100 HP, no armour, too quick to be
	// crit by a player.
	static BadGuyMovement Monster(Kami k, float dx) {
		GameObject m = Here.Spawn(k.monsters[0]);
		Vector3 at = Here.P1.transform.position;
		Here.P1.transform.position = new Vector3(2.5f, at.y, at.z - 1.5f); // each room starts at x 0: room to the right
		m.transform.position = Here.P1.transform.position + new Vector3(dx, 0, 0);
		BadGuyMovement b = m.GetComponent<BadGuyMovement>();
		b.HP = 100;
		b.Armor = 0;
		b.Speed = 10;
		b.itsatrap = 1;
		b.rigidbody.useGravity = false;
		b.party = b.DeathParty = b.CritParty = DungeonScene.Prefab(new GameObject("Puff"));
		Game.Frames(1);
		return b;
	}

	// A prefab shot: a body that flies straight and a small trigger sphere.
	static GameObject Shot(string name, string tag) {
		GameObject s = new GameObject(name);
		s.tag = tag;
		s.AddComponent<Rigidbody>().useGravity = false;
		DungeonScene.Sphere(s, true);
		s.GetComponent<SphereCollider>().radius = 0.2f;
		return DungeonScene.Prefab(s);
	}

	// The held form of a new item (its pickup is DropWhat.DropItem), with a T.
	static T Held<T>(string name, int ammo) where T : Component {
		GameObject held = DungeonScene.Held(name, 0, 0, 0, 0);
		held.GetComponent<DropWhat>().DropItem.GetComponent<ItemStat>().Ammo = ammo;
		return held.AddComponent<T>();
	}

	// The held sword's levels 0..max: level i hits for 1 + 4i with a box i + 1 wide and a light of 0.1i.
	static void Levels(GameObject sword, int max) {
		weaponlvl wl = sword.AddComponent<weaponlvl>();
		wl.hitbox = sword.transform.Find("AttackBox").gameObject;
		wl.max = max;
		wl.Mats = new Material[max + 1];
		wl.offset = new Vector3[max + 1];
		wl.size = new Vector3[max + 1];
		wl.bright = new float[max + 1];
		wl.dmg = new int[max + 1];
		for (int i = 0; i <= max; i++) {
			wl.Mats[i] = DungeonScene.Mat();
			wl.size[i] = new Vector3(i + 1, 1, 1);
			wl.bright[i] = 0.1f * i;
			wl.dmg[i] = 1 + 4 * i;
		}
	}

	[Fact]
	public void Job11_SwordChargesSwingsOnReleaseHitsAMonsterWithKnockbackAndLevelsUp() {
		Kami k = Here.FloorOne();
		PlayerMovement2 pm = Here.Pm;
		GameObject sword = k.weapons[0].GetComponent<PickupItem>().RealItem;
		attackbox ab = sword.transform.Find("AttackBox").GetComponent<attackbox>();
		ab.callback = ab.spawn = ab.confuse = true;
		ab.spawnthis = DungeonScene.Prefab(new GameObject("Spark"));
		Levels(sword, 1);
		Here.PickUp(k.weapons[0]);
		Game.Hold("A");
		BadGuyMovement b = Monster(k, 0.7f);

		EngineHost.Press("X");
		Game.Frames(3);
		Assert.True(pm.chargeing);
		GameObject box = pm.HeldItem.transform.Find("AttackBox").gameObject;
		Assert.False(box.activeSelf);
		float vx = b.rigidbody.velocity.x;
		EngineHost.Release("X");
		Game.Frames(1);
		Assert.True(box.activeSelf);
		Game.Frames(1);
		Assert.Equal(100 - (14 + 1 + 1), b.HP);
		Assert.True(b.rigidbody.velocity.x - vx > 9);
		Assert.True(b.Confusion);
		Assert.NotNull(GameObject.Find("Spark(Clone)"));
		Game.Frames(10);
		Assert.False(box.activeSelf);
		Assert.Equal("16", GameObject.Find("Damage(Clone)").GetComponent<TextMesh>().text);

		Assert.Equal(1, pm.HeldItem.GetComponent<ItemStat>().Other);
		Game.Hold("X");
		Assert.Equal(5, box.GetComponent<attackbox>().Dmg);
		Assert.Equal(2f, box.GetComponent<BoxCollider>().size.x);
		Game.NoExceptions();
	}

	[Fact]
	public void Job12_GunFiresItsAmmoMissilesRechargeUpToMaxNotInADoorwayRemoteAndBoltsHit() {
		Kami k = Here.FloorOne();
		PlayerMovement2 pm = Here.Pm;
		Transform room = k.thecamotron.ThisRoom.transform;
		BadGuyMovement b = Monster(k, 3);
		Gun gun = Held<Gun>("Gun", 3);
		gun.tag = "gun";
		gun.automatic = true;
		gun.Bullet = Shot("Bullet", "Untagged");
		gun.Bullet.AddComponent<Bullet>();
		gun.Bullet.AddComponent<BulletHurt>().hurtus = false;
		MagicMissle wand = Held<MagicMissle>("Wand", 2);
		DungeonScene.Box(wand.gameObject, Vector3.zero, Vector3.one, true);
		wand.infinate = wand.push = true;
		wand.pushforce = 5;
		wand.FireOffset = new Vector3(-1, 0, 0);
		wand.Max = 1;
		wand.MaxMatch = "Wisp";
		wand.Bullet = Shot("Wisp", "GoodGuy");
		wand.Bullet.AddComponent<ConfuseMissle>().poof = DungeonScene.Prefab(new GameObject("Swirl"));
		Remote remote = Held<Remote>("Remote", 0);
		remote.glight = DungeonScene.Obj("Glow", remote.gameObject, 0, 0, 0);
		remote.glight.SetActive(false);
		EngineHost.MarkPrefab(remote.gameObject);
		foreach (Component c in new Component[] { gun, wand, remote }) Here.PickUp(c.GetComponent<DropWhat>().DropItem);

		Game.Hold("A");
		Assert.Equal("3", Here.Inv.nAppleCounter.text);
		Game.Hold("X", 40);
		Assert.Equal(0, pm.HeldItem.GetComponent<ItemStat>().Ammo);
		Assert.Equal(0, Here.Count("Bullet(Clone)"));
		Assert.Equal(70, b.HP);

		Game.Hold("A");
		Game.Frames(15);
		Game.Hold("X");
		Game.Frames(15);
		Game.Hold("X");
		Assert.Equal(1, Here.Count("Wisp(Clone)"));
		Assert.Equal(2, pm.HeldItem.GetComponent<ItemStat>().Ammo); // an infinite wand writes back no ammo
		Game.Frames(20);
		Assert.True(b.Confusion);
		GameObject door = DungeonScene.Obj("Doorway", room.gameObject, 0, 0, 0);
		door.AddComponent<nomagic>();
		DungeonScene.Box(door, Vector3.zero, Vector3.one, true);
		GameObject vine = DungeonScene.Obj("Vine", room.gameObject, 0, 0, 0);
		vine.tag = "Magic";
		DungeonScene.Sphere(vine, true);
		vine.AddComponent<Rigidbody>().isKinematic = true;
		VineMagic vm = vine.AddComponent<VineMagic>();
		Game.Frames(2);
		Assert.True(vm.indoor);
		door.transform.position = pm.transform.position; // the vine is out of the doorway, the player in it
		Game.Frames(1);
		Assert.False(vm.indoor);
		Game.Frames(15);
		Game.Hold("X");
		Assert.Equal(0, Here.Count("Wisp(Clone)"));
		door.SetActive(false);
		Game.Frames(15);
		Game.Hold("X");
		Assert.Equal(1, Here.Count("Wisp(Clone)"));

		Game.Hold("A");
		EngineHost.Press("X");
		Game.Frames(1);
		Assert.True(pm.HeldItem.GetComponent<Remote>().glight.activeSelf);
		EngineHost.Release("X");
		Game.Frames(15);
		Assert.False(pm.HeldItem.GetComponent<Remote>().glight.activeSelf);

		GameObject bolt = DungeonScene.Obj("Bolt", room.gameObject, 0, 0, 0);
		bolt.AddComponent<PolyMorph>().poof = DungeonScene.Prefab(new GameObject("Poof"));
		DungeonScene.Sphere(bolt, true);
		bolt.transform.position = b.transform.position;
		Game.Frames(2);
		Assert.True(b == null && bolt == null);
		Assert.Equal(1, Here.Count("Slime(Clone)") + Here.Count("Bat(Clone)"));
		Game.NoExceptions();
	}

	// A sword kept at level 2 (its ItemStat.Other) is at level 2 as soon as it is held.
	[Fact]
	public void ASwordKeptAtLevelTwoIsHeldAtLevelTwo() {
		Kami k = Game.Playing();
		GameObject sword = k.weapons[0].GetComponent<PickupItem>().RealItem;
		Levels(sword, 2);
		k.weapons[0].GetComponent<ItemStat>().Other = 2;
		Here.PickUp(k.weapons[0]);
		Game.Hold("A");
		Transform box = Here.Pm.HeldItem.transform.Find("AttackBox");
		Assert.Equal(9, box.GetComponent<attackbox>().Dmg);
		Assert.Equal(3f, box.GetComponent<BoxCollider>().size.x);
		Assert.Equal(0.2f, Here.Pm.lightplus);
		Game.NoExceptions();
	}

	static Kami.Stats Stats(float str, int dmg, int spd, int def) {
		return new Kami.Stats { str = str, dmg = dmg, spd = spd, def = def };
	}

	// Counts the Crit messages CalculateDmg sends to the defender.
	class CritCount : MonoBehaviour {
		public int n;
		void Crit() { n++; }
	}

	[Theory]
	[InlineData(15f, 5, 0, 20)]
	[InlineData(15f, 5, 25, 15)]
	[InlineData(15f, 5, 50, 10)]
	[InlineData(15f, 5, 100, 0)]
	[InlineData(7.9f, 0, 0, 7)]
	public void DefenceTakesItsPercentageOffAndNoSpeedMeansNoCrit(float str, int dmg, int def, int expected) {
		Game.Fresh();
		Kami k = new GameObject("Kami").AddComponent<Kami>();
		CritCount defender = new GameObject("Defender").AddComponent<CritCount>();
		Game.Frames(1);
		Assert.Equal(expected, k.CalculateDmg(Stats(str, dmg, 0, 0), Stats(0, 0, 0, def), defender.gameObject));
		Assert.Equal(0, defender.n);
	}

	[Fact]
	public void ACritAddsAFifthBeforeDefenceAndIsToldToTheDefender() {
		Game.Fresh();
		Kami k = new GameObject("Kami").AddComponent<Kami>();
		CritCount defender = new GameObject("Defender").AddComponent<CritCount>();
		Game.Frames(1);
		int crits = 0;
		for (int i = 0; i < 200; i++) {
			int d = k.CalculateDmg(Stats(15, 5, 5, 0), Stats(0, 0, 1, 25), defender.gameObject);
			Assert.True(d == 15 || d == 18, "damage " + d);
			if (d == 18) crits++;
		}
		Assert.Equal(crits, defender.n);
		Assert.InRange(crits, 1, 199);
	}
}
