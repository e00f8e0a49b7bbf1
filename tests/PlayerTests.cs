// Jobs 8 and 10 (player, inventory) and the rules they rest on, through the example's Dungeon scene.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Shared by PlayerTests and CombatTests.
static class Here {
	/// <summary>Menu → Play, then Player1 walks down the tavern stairs: both players stand in floor 1's first room.</summary>
	public static Kami FloorOne() {
		Kami k = Game.Playing();
		Game.Hold("RightArrow", 60);
		Game.Frames(30);
		return k;
	}

	/// <summary>
	/// Each property looks Player1 up by name on every access instead of caching it, so a read
	/// after a scene rebuild finds the new object.
	/// </summary>
	public static GameObject P1 { get { return GameObject.Find("Player1"); } }
	public static PlayerMovement2 Pm { get { return P1.GetComponent<PlayerMovement2>(); } }
	public static Inventory Inv { get { return P1.GetComponent<Inventory>(); } }

	/// <summary>A copy of a prefab in the scene at the player (the room's parent when there is one).</summary>
	public static GameObject Spawn(GameObject prefab) {
		// The copy appears at Player1's position. Parenting it to the current room is what lets
		// Count, which walks only ThisRoom's direct children, find it.
		GameObject g = (GameObject)Object.Instantiate(prefab, P1.transform.position, Quaternion.identity);
		GameObject room = Kami.Inst.thecamotron.ThisRoom;
		if (room != null) g.transform.parent = room.transform;
		return g;
	}

	/// <summary>Player1 takes the pickup put where it stands: the touch begins, then stays, when PickupItem takes it.</summary>
	public static void PickUp(GameObject pickupPrefab) {
		// Two frames give the spawned pickup's contact with Player1 both its begin and its stay.
		Spawn(pickupPrefab);
		Game.Frames(2);
	}

	/// <summary>A prefab item of the inventory, as the player's own "RemoveHat" entry: using it takes the hat off.</summary>
	public static GameObject RemoveHat() {
		GameObject rh = new GameObject("RemoveHat");
		rh.AddComponent<TakeOffHat>();
		DropWhat dw = rh.AddComponent<DropWhat>();
		// With a hat worn, the entry's label becomes "Remove " plus the hat's name; Job10 reads
		// "Remove Cap of Protection" there.
		dw.baseName = "Remove Hat";
		dw.iconname = "removehat";
		return DungeonScene.Prefab(rh);
	}

	/// <summary>A hat's pickup: its held form wears (WearHat) the worn form, which holds back to the held form.</summary>
	public static GameObject Hat(string name, int def) {
		// Three forms are chained here: the pickup (the held form's DropItem), the held form that
		// wears, and the worn form. The worn form's own DropItem points back to the held form.
		GameObject held = DungeonScene.Held(name, 0, 0, def, 0);
		GameObject worn = new GameObject(name);
		worn.AddComponent<ItemStat>();
		DropWhat dw = worn.AddComponent<DropWhat>();
		dw.baseName = name;
		dw.DropItem = held;
		held.AddComponent<WearHat>().RealHat = DungeonScene.Prefab(worn);
		// The method returns the pickup form, so PickUp on it puts the held form into the
		// inventory.
		return held.GetComponent<DropWhat>().DropItem;
	}

	/// <summary>
	/// The match is on the exact name of a direct child of ThisRoom, so spawned copies must be
	/// counted as "Name(Clone)". It needs a current room.
	/// </summary>
	public static int Count(string name) {
		int n = 0;
		foreach (Transform t in Kami.Inst.thecamotron.ThisRoom.transform) if (t.name == name) n++;
		return n;
	}
}

public class PlayerTests {
	[Fact]
	public void Job08_PlayerMovesJumpsFallsIsHurtHealedConfusedAndSlept() {
		// This test uses Playing only, without FloorOne, so it runs in the tavern.
		Game.Playing();
		GameObject p = Here.P1;
		PlayerMovement2 pm = Here.Pm;
		Vector3 start = p.transform.position;
		Game.Hold("LeftArrow", 10);
		Assert.True(p.transform.position.x < start.x - 0.3f);
		Assert.Equal(0f, p.transform.eulerAngles.y);

		float ground = p.transform.position.y;
		EngineHost.Press("Z");
		Game.Frames(10);
		float peak = p.transform.position.y;
		EngineHost.Release("Z");
		Game.Frames(100);
		Assert.True(peak > ground + 0.3f);
		Assert.True(p.transform.position.y < ground + 0.3f);

		// Player1 starts at 15 HP, the maximum the "(15)" label shows, so a 6-point Hit leaves 9.
		// Hurt with -2 then heals it to 11.
		p.SendMessage("Hit", 6);
		Assert.Equal(9, pm.HP);
		GameObject number = GameObject.Find("Damage(Clone)");
		Assert.Equal("6", number.GetComponent<TextMesh>().text);
		Assert.Equal(Color.red, number.renderer.material.color);
		p.SendMessage("Hurt", -2);
		Assert.Equal("11 (15)", pm.hpl.text);

		p.SendMessage("Confused", 0.5f);
		float x = p.transform.position.x;
		Game.Frames(10);
		Assert.True(pm.Confusion);
		Assert.NotEqual(x, p.transform.position.x);
		Game.Frames(20);
		Assert.False(pm.Confusion);

		// While asleep the held key barely moves the player, and HP is expected to go from 11 to
		// 12. By then the red damage number from the Hit has been destroyed.
		pm.GotheFucktoSleep(0.5f);
		x = p.transform.position.x;
		Game.Hold("LeftArrow", 10);
		Assert.True(pm.asleep);
		Assert.True(x - p.transform.position.x < 0.1f);
		Game.Frames(20);
		Assert.False(pm.asleep);
		Assert.Equal(12, pm.HP);
		Assert.True(number == null);
		Game.NoExceptions();
	}

	[Fact]
	public void Job08_PlayerGainsXpAndGoldDiesIntoAGhostAndIsRaisedByOrbsOrABathroom() {
		Kami k = Here.FloorOne();
		GameObject p = Here.P1;
		PlayerMovement2 pm = Here.Pm;
		BadGuyMovement b = DungeonScene.Monster(k.thecamotron.ThisRoom, "Rat", 0);
		// An XP of 21 is one past the first threshold of 20. Collecting it gives level 2: MaxHP 15
		// + 10 = 25, HP refilled, and a label of "21/56".
		b.XP = 21;
		Game.Frames(1);
		b.SendMessage("Hit", 5);
		Game.Frames(6);
		// The XP drops left by the rat are moved onto the player. The next frame should collect
		// every one of them.
		foreach (Transform t in k.thecamotron.ThisRoom.transform) if (t.name == "XP(Clone)") t.position = p.transform.position;
		Game.Frames(1);
		Assert.Equal(0, Here.Count("XP(Clone)"));
		Assert.Equal("21/56", pm.xpl.text); // level 2: next at 56
		Assert.Equal(25, pm.MaxHP);
		Assert.Equal(25, pm.HP);
		// A solid block stops the player; a coin dropped in front comes to rest on the floor; walking onto it pays.
		Vector3 at = p.transform.position;
		DungeonScene.Box(DungeonScene.Obj("Block", null, at.x + 1.5f, at.y, at.z), Vector3.zero, Vector3.one, false);
		GameObject coin = Here.Spawn(k.coin);
		coin.transform.position = at + new Vector3(0, 1, -2);
		Game.Hold("RightArrow", 30);
		// The player stops half a unit past its start, one unit short of the block's x at at.x +
		// 1.5.
		Assert.Equal(at.x + 0.5f, p.transform.position.x, 3);
		Assert.Equal(at.y, coin.transform.position.y, 3);
		Game.Hold("DownArrow", 40);
		// The coin pays 10. The gem spawned on the player then adds 100, for 110.
		Assert.Equal(10, pm.Gold);
		Here.Spawn(k.gem);
		Game.Frames(1);
		Assert.Equal(110, pm.Gold);
		Assert.Equal("110", pm.goldl.text);

		// A Hit of 30 is more than the 25 HP, so the player becomes a ghost. Its gold is spilled
		// as coins or gems into the room, and its feet are hidden.
		p.SendMessage("Hit", 30);
		Game.Frames(1);
		Assert.True(pm.ghost);
		Assert.Equal("Ghost", p.tag);
		Assert.Equal(0, pm.Gold);
		Assert.True(Here.Count("Coin(Clone)") + Here.Count("Gem(Clone)") > 0);
		Assert.False(pm.Feets.activeSelf);

		// Orbs over the head, in the capsule's top but clear of the shorter controller: each is eaten once, the tenth raises.
		for (int i = 0; i < 10; i++) {
			// Each orb is lifted 1.25 above the player. The ghost flag stays set for the first
			// nine orbs and clears on the tenth.
			Here.Spawn(k.orb).transform.position += new Vector3(0, 1.25f, 0);
			Game.Frames(1);
			Assert.Equal(i < 9, pm.ghost);
		}
		Assert.Equal("Player", p.tag);
		Assert.Equal(0, Here.Count("Orb(Clone)"));

		p.SendMessage("Hit", 30);
		GameObject bath = DungeonScene.Obj("Bathroom", k.thecamotron.ThisRoom, 0, 0, 0);
		// The trigger box is moved onto the second ghost. One frame there raises it, and the
		// player ends on layer 8.
		bath.AddComponent<Bathroom>().justpush = true;
		DungeonScene.Box(bath, Vector3.zero, Vector3.one, true);
		bath.transform.position = p.transform.position;
		Game.Frames(1);
		Assert.False(pm.ghost);
		Assert.Equal(8, p.layer);
		Game.NoExceptions();
	}

	[Fact]
	public void Job10_PickupsStackItemsCycleDropPotionsAreDrunkAndHatsWornAndTakenOff() {
		Kami k = Game.Playing();
		GameObject p = Here.P1;
		PlayerMovement2 pm = Here.Pm;
		Inventory inv = Here.Inv;
		// The inventory starts as "Stick" alone, and RemoveHat is appended as entry 1. Both potion
		// pickups then share one stacked entry, as the name list checks.
		inv.Stuff.Add(Here.RemoveHat());
		GameObject potion = k.potionz[0].GetComponent<PickupItem>().RealItem;
		potion.AddComponent<Jump>();
		potion.AddComponent<DefPotion>();
		potion.AddComponent<Confuse>().amt = 1;
		potion.AddComponent<Lighten>().amt = 0.05f;
		PotionStatEffect fx = potion.AddComponent<PotionStatEffect>();
		fx.Party = DungeonScene.Prefab(new GameObject("Sparkle"));
		Here.PickUp(k.potionz[0]);
		Here.PickUp(k.potionz[0]);
		Here.PickUp(k.items[0]);
		Here.PickUp(Here.Hat("Cap", 2));
		Assert.Equal(new[] { "Stick", "RemoveHat", "Potion(Clone)", "Ring(Clone)", "Cap(Clone)" }, inv.Stuff.ConvertAll(g => g.name));

		// With no hat worn, Next skips RemoveHat and lands on the potion stack of 2. The side
		// slots show the stick before it and the ring after it.
		Game.Hold("A");
		Assert.NotNull(pm.HeldItem.GetComponent<PotionItem>());
		Assert.Equal("2", inv.nAppleCounter.text);
		Assert.Equal(k.PotionColor["Heal"].name, inv.nItemName.text);
		Assert.Equal(k.PotionColor["Heal"].color, pm.HeldItem.renderer.material.color);
		Assert.Equal("stick", inv.nslot1.spriteName);
		Assert.Equal("ring", inv.nslot3.spriteName);
		// The Hit takes HP from 15 to 7. Drinking the potion brings it to 12 and leaves 1 in the
		// stack. It also applies each added effect: def 1, jumppower 10, bright 0.15, a
		// ConfusionTime of 1 and a Sparkle child.
		p.SendMessage("Hit", 8);
		Game.Hold("X");
		Game.Frames(20);
		Assert.Equal(12, pm.HP);
		Assert.Equal("1", inv.nAppleCounter.text);
		Assert.Equal(1, pm.def);
		Assert.Equal(10, pm.jumppower);
		Assert.Equal(0.15f, pm.bright, 3);
		Assert.Equal(1f, pm.ConfusionTime);
		Assert.NotNull(p.transform.Find("Sparkle(Clone)"));
		Game.Hold("X");
		Game.Frames(60);
		// The second potion would give 12 + 5 = 17, but HP stops at MaxHP 15. The empty stack's
		// entry is removed, leaving 4 entries, and the cap is held next.
		Assert.Equal(15, pm.HP);
		Assert.Equal(4, inv.Stuff.Count);
		Assert.Equal("Cap of Protection", pm.HeldItem.GetComponent<DropWhat>().Name());

		Game.Hold("X");
		// Wearing the cap adds its 2 defence, and the hand moves on to the Stick. Because a hat is
		// now worn, Next stops on the RemoveHat entry.
		Assert.Equal(2, pm.defplush);
		Assert.Equal("Stick", pm.HeldItem.GetComponent<DropWhat>().Name());
		Game.Hold("A");
		Assert.Equal("Remove Cap of Protection", inv.nItemName.text);
		// Taking the hat off clears CurrentHat and the defence bonus. The list shows Cap(Clone)
		// back in the inventory.
		Game.Hold("X");
		Assert.Null(inv.CurrentHat);
		Assert.Equal(0, pm.defplush);
		Assert.Equal("Ring", pm.HeldItem.GetComponent<DropWhat>().Name());

		Game.Hold("D");
		Assert.NotNull(GameObject.Find("Ring(Clone)").GetComponent<PickupItem>());
		Assert.Equal(new[] { "Stick", "RemoveHat", "Cap(Clone)" }, inv.Stuff.ConvertAll(g => g.name));
		Assert.Equal("Stick", pm.HeldItem.GetComponent<DropWhat>().Name());
		// Previous from the Stick at entry 0 wraps past RemoveHat, skipped because no hat is worn,
		// to the Cap at the end.
		Game.Hold("S");
		Assert.Equal("Cap of Protection", pm.HeldItem.GetComponent<DropWhat>().Name());
		Game.NoExceptions();
	}

	[Theory]
	[InlineData(20, 15, "20/20")]
	[InlineData(21, 25, "21/56")]
	[InlineData(57, 35, "57/103")]
	[InlineData(200, 55, "200/223")]
	public void XpAboveEachThresholdGivesALevelOfTenHp(int xp, int maxHp, string label) {
		// Each threshold passed adds 10 MaxHP and refills HP. With 20 XP none is passed (15 HP,
		// "20/20"). With 57 XP two are passed, 20 and 56 (35 HP). With 200 XP four are passed (55
		// HP, next at 223).
		Game.Dungeon();
		PlayerMovement2 pm = Here.Pm;
		pm.XPup(xp);
		Assert.Equal(maxHp, pm.MaxHP);
		Assert.Equal(maxHp, pm.HP);
		Assert.Equal(label, pm.xpl.text);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DeathDropsGoldAndAllButTwoItemsIntoTheRoomAndTheLastPlayerLeftIsSwitchedOff(bool last) {
		Kami k = Here.FloorOne();
		GameObject p = Here.P1;
		PlayerMovement2 pm = Here.Pm;
		Inventory inv = Here.Inv;
		Here.PickUp(k.items[0]);
		Here.PickUp(k.items[1]);
		pm.GetGold(35);
		// When last is true, the other three players die first, so Player1's death leaves nobody.
		if (last) foreach (string n in new[] { "Player2", "Player3", "Player4" }) GameObject.Find(n).SendMessage("Hit", 100);
		p.SendMessage("Hit", 100);
		Game.Frames(1);
		// The three entries (Stick, items[0], items[1]) come down to two, and one Stick copy lands
		// in the room. The 35 gold comes out as three coins.
		Assert.Equal(2, inv.Stuff.Count);
		Assert.Equal(1, Here.Count("Stick(Clone)"));
		Assert.Equal(0, pm.Gold);
		Assert.Equal(3, Here.Count("Coin(Clone)"));
		Assert.Equal(!last, pm.ghost);
		Assert.Equal(!last, p.activeSelf);
		Assert.Equal("Ghost", p.tag);
		Assert.Equal(!last, k.Playing);
	}

	[Theory]
	[InlineData("Potion", true, 2)]
	[InlineData("Potion", false, 1)]
	[InlineData("Elixir", true, 1)]
	public void OnlyStackableItemsOfTheSameNameShareAnEntry(string second, bool stackable, int stack) {
		Game.Playing();
		Inventory inv = Here.Inv;
		GameObject a = DungeonScene.Held("Potion", 0, 0, 0, 0);
		GameObject b = DungeonScene.Held(second, 0, 0, 0, 0);
		a.GetComponent<ItemStat>().stackable = b.GetComponent<ItemStat>().stackable = stackable;
		Here.PickUp(a.GetComponent<DropWhat>().DropItem);
		Here.PickUp(b.GetComponent<DropWhat>().DropItem);
		// Entry 0 is the Stick, so the first picked item is Stuff[1]. Sharing needs both the same
		// name and stackable; otherwise the second pickup adds a third entry.
		Assert.Equal(stack, inv.Stuff[1].GetComponent<ItemStat>().Stack);
		Assert.Equal(stack == 2 ? 2 : 3, inv.Stuff.Count);
	}

	[Theory]
	[InlineData(false, "A", "Ring")]
	[InlineData(false, "S", "Ring")]
	[InlineData(true, "S", "Remove Cap")]
	public void CyclingPassesRemoveHatUnlessAHatIsWorn(bool hat, string key, string held) {
		Kami k = Game.Playing();
		Inventory inv = Here.Inv;
		Here.PickUp(k.items[0]);
		// The order is Stick, Ring, RemoveHat. Previous from the Stick wraps to RemoveHat; that
		// entry is held only while a hat is worn, and passed for the Ring otherwise.
		inv.Stuff.Add(Here.RemoveHat());
		if (hat) inv.CurrentHat = Here.Hat("Cap", 0).GetComponent<PickupItem>().RealItem;
		Game.Hold(key);
		Assert.Equal(held, inv.nItemName.text);
		Assert.Equal(hat ? "ring" : "nothing", inv.nslot1.spriteName);
		Assert.Equal("stick", inv.nslot3.spriteName);
	}

	[Theory]
	[InlineData(0, 1, 0, "")]
	[InlineData(1, 1, 1, "")]
	[InlineData(2, 2, 1, "1")]
	public void DropThrowsOneOfTheHeldItemButNeverTheLastItem(int potions, int entries, int thrown, string counter) {
		Kami k = Here.FloorOne();
		Inventory inv = Here.Inv;
		// With no potions, Drop is tried on the Stick, the only entry, and nothing is thrown. With
		// one potion, its entry goes. With two, one is thrown and the counter reads "1".
		for (int i = 0; i < potions; i++) Here.PickUp(k.potionz[0]);
		if (potions > 0) Game.Hold("A");
		Game.Hold("D");
		Assert.Equal(entries, inv.Stuff.Count);
		Assert.Equal(thrown, Here.Count("Potion(Clone)"));
		Assert.Equal(counter, inv.nAppleCounter.text);
	}

	// A nodrop stack keeps its count when dropped; at death it is stepped past and not left in the hand, and the
	// first entry is held afterwards.
	[Fact]
	public void NoDropItemsStayWhenDroppedAndAtDeath() {
		Kami k = Here.FloorOne();
		Inventory inv = Here.Inv;
		GameObject rune = DungeonScene.Held("Rune", 0, 0, 0, 0);
		rune.GetComponent<ItemStat>().stackable = rune.GetComponent<DropWhat>().nodrop = true;
		Here.PickUp(rune.GetComponent<DropWhat>().DropItem);
		Here.PickUp(rune.GetComponent<DropWhat>().DropItem);
		Here.PickUp(k.items[0]);
		Here.PickUp(k.items[1]);
		Game.Hold("A");
		// Drop on the nodrop Rune stack throws nothing and keeps its count of 2. The hand moves on
		// to the Ring, and Previous goes back before the death.
		Game.Hold("D");
		Assert.Equal(2, inv.Stuff[1].GetComponent<ItemStat>().Stack);
		Assert.Equal(0, Here.Count("Rune(Clone)"));
		Assert.Equal("Ring", Here.Pm.HeldItem.GetComponent<DropWhat>().Name());
		Game.Hold("S");
		Here.P1.SendMessage("Hit", 100);
		Game.Frames(1);
		Assert.Equal(new[] { "Rune(Clone)", "Boots(Clone)" }, inv.Stuff.ConvertAll(g => g.name));
		Assert.Equal(0, inv.index);
		Assert.Equal("Rune", Here.Pm.HeldItem.GetComponent<DropWhat>().Name());
		int inHand = 0;
		foreach (Transform t in Here.P1.transform) if (t.GetComponent<DropWhat>() != null) inHand++;
		// Only one child of Player1 carries a DropWhat, so the item held after death is not
		// doubled.
		Assert.Equal(1, inHand);
		Game.NoExceptions();
	}

	[Fact]
	public void ItemStatsGoFromTheHandToTheThrownPickupAndBackWhenPickedUpAgain() {
		Kami k = Here.FloorOne();
		Here.PickUp(k.items[0]);
		Game.Hold("A");
		ItemStat st = Here.Pm.HeldItem.GetComponent<ItemStat>();
		st.Def = 3; st.Jump = 2; st.Ammo = 7; st.Other = 4; st.light = 0.5f;
		Game.Hold("D");
		GameObject drop = k.thecamotron.ThisRoom.transform.Find("Ring(Clone)").gameObject;
		Assert.Equal(new object[] { 3, 2, 7, 4, 0.5f }, Stats(drop));
		// The thrown pickup starts on the player. It is taken back only after the contact has
		// ended and a new one begins, which is why it is moved 3 up for a frame.
		Game.Frames(1); // still on the player: not taken back
		Assert.True(drop != null);
		drop.transform.position += new Vector3(0, 3, 0); // clear of the player, it is taken again when put back
		Game.Frames(1);
		drop.transform.position = Here.P1.transform.position;
		Game.Frames(2);
		Assert.True(drop == null);
		Game.Hold("A");
		Assert.Equal(new object[] { 3, 2, 7, 4, 0.5f }, Stats(Here.Pm.HeldItem));
		// Holding the retaken ring applies its Def and Jump again as the player's defplus and
		// jumpplus.
		Assert.Equal(3, Here.Pm.defplus);
		Assert.Equal(2, Here.Pm.jumpplus);
	}

	static object[] Stats(GameObject g) {
		ItemStat s = g.GetComponent<ItemStat>();
		// The values are boxed, ints and a float, so that Assert.Equal compares them element by
		// element against the expected object array.
		return new object[] { s.Def, s.Jump, s.Ammo, s.Other, s.light };
	}
}
