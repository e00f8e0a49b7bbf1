// The example's "Dungeon" scene, built in code as the engine's scene file would hold it; all art is blank placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class DungeonScene {
	public const string Name = "Dungeon";
	// The particle effects' prefab, shared by players and monsters, and the monsters' XP drop.
	public static GameObject Poof, Xp;

	/// <summary>
	/// Builds the scene and registers this builder for Application.LoadLevel("Dungeon"). The
	/// objects come alive on the next EngineHost.Frame. scoreServerUrl, when given, is the base
	/// address of the online ScoreBoard (else its default stays).
	/// </summary>
	public static void Build(string scoreServerUrl = null) {
		EngineHost.RegisterScene(Name, () => Build(scoreServerUrl));

		// Kami first: the other scripts' Start reads Kami.Inst, set in its Start.
		GameObject manager = new GameObject("Kami");
		Kami kami = manager.AddComponent<Kami>();
		AudioSource music = manager.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "theme" };
		music.Play(); // plays on awake

		// The camera rig.
		GameObject rig = Obj("CamOTron", null, 0, 0, 0);
		CamOTron cot = rig.AddComponent<CamOTron>();
		GameObject camObj = Obj("Main Camera", rig, 0, 0, 0);
		camObj.tag = "MainCamera";
		cot.cam = camObj.AddComponent<Camera>();
		camObj.AddComponent<NoiseAndGrain>();
		camObj.AddComponent<BloomAndLensFlares>();
		// Kami builds the floors' rooms from (0,0,0) up in y and z, so the tavern and the menu
		// stand apart at negative x.
		cot.vMenu = new Vector3(-100, 0, 0);
		cot.vSettings = new Vector3(-100, -10, 0);
		cot.vControlers = new Vector3(-100, -20, 0);
		cot.vRes = new Vector3(-100, -30, 0);
		cot.vNames = new Vector3(-100, -40, 0);
		cot.vTavern = new Vector3(-50, 0, 0);
		cot.camerastart = cot.vMenu;
		// Far back, as the narrow fields of view it zooms between (4 degrees and up) need.
		cot.y = 0;
		cot.z = -100;
		GameObject drop = new GameObject("BlackDrop");
		drop.AddComponent<UISprite>();
		cot.BlackDrop = drop.AddComponent<TweenAlpha>();

		// The tavern: a floor, and the stairs down a short walk right of Player1. Setup binds no
		// keys for players 2 to 4, so they wait on the stairs.
		GameObject tavern = Obj("Tavern", null, -50, 0, 0);
		Floor(tavern, -8, 8, true, true);
		GameObject tavernTile = Obj("TavernStairs", tavern, 3, 0, 0);
		GameObject tavernDoor = Obj("StairsDown", tavernTile, 0, 0.5f, 0);
		tavernDoor.AddComponent<Stairs>().IsStart = true;
		Box(tavernDoor, new Vector3(0, 0, 0), new Vector3(1.5f, 2, 3), true);
		kami.TavernDoor = tavernDoor;

		// Kami's prefabs.
		// Tiles with a monster's and an item's spawn point, a big monster's, and a lava pit.
		GameObject poof = Prefab(new GameObject("Poof"));
		Poof = poof;
		Xp = new GameObject("XP");
		Xp.AddComponent<XPGet>();
		Sphere(Xp, true);
		Xp.AddComponent<Rigidbody>();
		Look(Xp);
		Prefab(Xp);
		GameObject spawnTile = TileShape("SpawnTile");
		Obj("Spawn", spawnTile, 0.5f, 1, 0).AddComponent<Spawn>();
		Obj("ItemSpawn", spawnTile, 1.5f, 1, 0).AddComponent<ItemSpawn>();
		GameObject bigTile = TileShape("TileSpecial");
		Obj("Spawn", bigTile, 1, 1, 0).AddComponent<Spawn>().Big = true;
		GameObject lavaTile = TileShape("LavaTile");
		Box(Obj("Lava", lavaTile, 1, 0.25f, 0), Vector3.zero, new Vector3(1.5f, 0.5f, 4), true).gameObject.AddComponent<HurtOnStay>();
		kami.Tiles = new[] { Tile("Tile"), Prefab(spawnTile), Prefab(lavaTile) };
		kami.TilesSpecial = new[] { Prefab(bigTile) };
		kami.Doors = new[] { DoorTile("DoorTile", false) };
		kami.SecretDoors = new[] { DoorTile("SecretDoorTile", true) };
		kami.StairsUp = new[] { StairsTile("StairsUpTile", "StairsUp") };
		kami.StairsDown = new[] { StairsTile("StairsDownTile", "StairsDown") };
		kami.RoomCapsLeft = new[] { Prefab(Cap("CapLeft", true)) };
		kami.RoomCapsRight = new[] { Prefab(Cap("CapRight", false)) };
		kami.TREASURE = Tile("Treasure");
		kami.orbitalplatform = StairsTile("OrbitalPlatform", "StairsDown");
		GameObject lightObj = new GameObject("Light");
		lightObj.AddComponent<Light>();
		kami.LightObj = Prefab(lightObj);
		GameObject session = new GameObject("Session");
		session.AddComponent<Session>();
		kami.SessionObj = Prefab(session);
		kami.coin = Coin("Coin", 10);
		kami.coinsmall = Coin("SmallCoin", 1);
		kami.gem = Coin("Gem", 100);
		GameObject orb = new GameObject("Orb");
		orb.AddComponent<Orb>().OrbEat = new AudioClip { name = "orbeat" };
		Sphere(orb, true);
		Look(orb);
		kami.orb = Prefab(orb);
		GameObject damage = new GameObject("Damage");
		damage.AddComponent<TextMesh>();
		damage.AddComponent<DamageTxt>();
		Look(damage);
		kami.Damage = Prefab(damage);

		// Spawnable things with the floors they belong to (level Min..Max, 27 is the last floor).
		kami.items = new[] { Item("Ring", 0, 27, 0, 0, 1, 0), Item("Boots", 0, 27, 0, 1, 0, 0) };
		kami.weapons = new[] { Sword(0, 27) };
		kami.potionz = new[] { Potion("Heal") };
		kami.rareitems = new[] { Item("Crown", 20, 27, 1, 1, 1, 1) };
		kami.monsters = new[] { Monster("Slime", 0, 27), Monster("Bat", 5, 27) };
		kami.smallmonsters = new[] { Monster("Rat", 0, 27) };
		GameObject crate = Crate();
		kami.nonmonsters = new[] { crate };
		kami.bosses = new[] { Monster("Ogre", 0, 27) };
		kami.bosses[0].GetComponent<level>().Lev = 10;
		kami.Title = new[] { kami.monsters[0] };
		kami.Scary = new[] { Monster("Ghoul", 0, 27) };
		kami.Potions = new[] { "Heal", "Jump", "Confuse", "Def", "Lighten" };
		kami.PotionNames = new[] { "Red Potion", "Blue Potion", "Green Potion", "Yellow Potion", "Black Potion" };
		kami.PotionColors = new[] { Color.red, Color.blue, Color.green, Color.yellow, Color.black };
		kami.ShirtColors = new[] { Color.red, Color.blue, Color.green };
		kami.HairColors = new[] { Color.black, Color.yellow };
		kami.SkinColors = new[] { new Color(1, 0.8f, 0.6f, 1), new Color(0.5f, 0.3f, 0.2f, 1) };
		kami.lightcolors = new[] { Color.white, Color.yellow };
		kami.underlightcolors = new[] { Color.blue, Color.green };
		kami.atlas = Mat();
		kami.RoomMin = 3;
		kami.RoomMax = 6;
		// Rooms of 6 to 9 tiles get 2 or 3 doors, so Kami adds dead ends and NPC rooms.
		kami.minRoomSize = 6;
		kami.maxRoomSize = 10;
		kami.NPCRoom = new[] { ShopTile(), GambleTile(crate, new[] { kami.coin, kami.gem, kami.potionz[0] }), SmithTile() };

		// The menu: MenuControl's lists 0 main, 1 settings, 2 player (controllers), 3 res.
		GameObject menu = Obj("Menu", null, -100, 0, 0);
		MenuControl mc = menu.AddComponent<MenuControl>();
		mc.main = new[] {
			Option<MenuOption>(menu, "Play", 0).gameObject, Option<MenuOption>(menu, "Settings", 1).gameObject,
			Option<MenuOption>(menu, "Controls", 2).gameObject, Option<MenuOption>(menu, "Resolution", 3).gameObject,
			Option<MenuOption>(menu, "Reset", 4).gameObject, Option<MenuOption>(menu, "Exit", 5).gameObject };
		mc.main[0].GetComponent<MenuOption>().Play = true;
		mc.main[1].GetComponent<MenuOption>().Settings = true;
		mc.main[2].GetComponent<MenuOption>().Controler = true;
		mc.main[3].GetComponent<MenuOption>().Res = true;
		mc.main[4].GetComponent<MenuOption>().reset = true;
		mc.main[5].GetComponent<MenuOption>().Exit = true;

		GameObject settings = Obj("SettingsMenu", menu, 0, -10, 0);
		SettingOptions[] so = new SettingOptions[6];
		string[] soNames = { "Noise", "Bloom", "FullScreen", "VSync", "Bump", "Music" };
		for (int i = 0; i < so.Length; i++) so[i] = Option<SettingOptions>(settings, soNames[i], i);
		so[0].noise = true; so[1].bloom = true; so[2].fullscreen = true; so[3].vsync = true; so[4].bump = true; so[5].music = true;
		SettingsSound up = Option<SettingsSound>(settings, "SoundUp", 6);
		SettingsSound down = Option<SettingsSound>(settings, "SoundDown", 7);
		up.up = true;
		up.readout = down.readout = Obj("SoundReadout", settings, 2, -6, 0).AddComponent<TextMesh>();
		List<GameObject> list = new List<GameObject>();
		foreach (SettingOptions s in so) list.Add(s.gameObject);
		list.Add(up.gameObject);
		list.Add(down.gameObject);
		list.Add(Option<MenuOption>(settings, "Back", 8).gameObject);
		mc.settings = list.ToArray();

		GameObject controls = Obj("ControlsMenu", menu, 0, -20, 0);
		// Each player's controller, each player's name label (with the on-screen keyboard and the
		// input box they share, hidden until a name is edited), the other keys, Back; the names
		// window is reached with the mouse.
		OnScreenKeyboard keyboard = Obj("Keyboard", controls, 0, -12, 0).AddComponent<OnScreenKeyboard>();
		keyboard.gameObject.SetActive(false);
		UIInput input = Obj("InputBox", controls, 0, -11, 0).AddComponent<UIInput>();
		input.gameObject.SetActive(false);
		AudioClip accept = new AudioClip { name = "accept" };
		List<GameObject> entries = new List<GameObject>();
		GameObject[] labels = new GameObject[4];
		for (int n = 1; n <= 4; n++) {
			ControlerSetup c = Option<ControlerSetup>(controls, "Player" + n + "Controller", n - 1);
			c.Index = n;
			c.accept = accept;
			entries.Add(c.gameObject);
			NameSet ns = Option<NameSet>(controls, "Name" + n, n + 3);
			ns.Index = n;
			ns.defaultname = "Player " + n;
			ns.keyboard = keyboard;
			ns.InputBox = input;
			labels[n - 1] = ns.gameObject;
		}
		entries.AddRange(labels);
		setotherkeys other = Option<setotherkeys>(controls, "OtherKeys", 8);
		other.accept = accept;
		entries.Add(other.gameObject);
		entries.Add(Option<MenuOption>(controls, "Back", 9).gameObject);
		mc.player = entries.ToArray();
		Option<NameSetButton>(controls, "Names", 10).NameList = labels;

		GameObject res = Obj("ResolutionMenu", menu, 0, -30, 0);
		SettingRes rUp = Option<SettingRes>(res, "ResUp", 0);
		SettingRes rDown = Option<SettingRes>(res, "ResDown", 1);
		SettingRes rFull = Option<SettingRes>(res, "FullScreen", 2);
		SettingRes rApply = Option<SettingRes>(res, "Apply", 3);
		rUp.up = true; rDown.down = true; rFull.fullscreen = true; rApply.apply = true;
		rUp.LinkedText = rDown.LinkedText = Obj("ResText", res, 2, 0, 0).AddComponent<TextMesh>();
		mc.res = new[] { rUp.gameObject, rDown.gameObject, rFull.gameObject, rApply.gameObject, Option<MenuOption>(res, "Back", 4).gameObject };
		cot.MenuScript = menu;

		new GameObject("Setup").AddComponent<Setup>();

		// The music: a song whose MonsterMusic parts are named as the MusicTag tags.
		GameObject musicObj = new GameObject("Music");
		MusicControl mus = musicObj.AddComponent<MusicControl>();
		GameObject song = Obj("Song", musicObj, 0, 0, 0);
		song.AddComponent<AudioSource>();
		foreach (string part in new[] { "Slime", "Bat" }) {
			MonsterMusic mm = Obj(part, song, 0, 0, 0).AddComponent<MonsterMusic>();
			mm.points = 50;
			mm.delta = 0.5f;
		}
		mus.Song = song;
		GameObject source = new GameObject("MusicSource");
		source.AddComponent<AudioSource>().volume = 0; // a new layer fades in from silence
		mus.source = Prefab(source);

		// The scoreboards, inactive until every player is gone: the local one, then the online one.
		GameObject panel = Obj("ScorePanel", null, 0, 0, 0);
		panel.SetActive(false);
		GameObject board = new GameObject("Scoreboard");
		board.SetActive(false);
		LocalScoreBoard local = board.AddComponent<LocalScoreBoard>();
		GameObject online = new GameObject("OnlineScore");
		online.SetActive(false);
		ScoreBoard sb = online.AddComponent<ScoreBoard>();
		local.OnlineScore = online;
		local.Panel = sb.Panel = panel;
		local.title = sb.title = Label(panel, "Title");
		local.rank = sb.rank = Label(panel, "Rank");
		local.names = sb.names = Label(panel, "Names");
		local.backdrop = sb.backdrop = Label(panel, "Backdrop");
		local.whathappen = sb.whathappen = Label(panel, "WhatHappen");
		local.level = sb.level = Label(panel, "Level");
		local.gold = sb.gold = Label(panel, "Gold");
		local.background = sb.background = Obj("Background", panel, 0, 0, 0).AddComponent<UISprite>();
		local.end = sb.end = new AudioClip { name = "end" };
		local.win = sb.win = new AudioClip { name = "win" };
		local.next = sb.next = new AudioClip { name = "next" };
		if (scoreServerUrl != null) sb.ScoreServerUrl = scoreServerUrl;
		cot.Scoreboard = board;

		// The players.
		GameObject stick = Weapon("Stick", 0);
		Player(1, new Vector3(-50, 0.5f, 0), stick, poof);
		for (int n = 2; n <= 4; n++) Player(n, new Vector3(-47.5f + 0.5f * (n - 2), 0.5f, 0), stick, poof);
	}

	/// <summary>
	/// Player n (PlayerMovement2.num "n", tag Player) at position, holding a copy of the held item
	/// prefab item; poof is the prefab of its particle effects. Its HUD is the object "HUDn".
	/// </summary>
	public static GameObject Player(int n, Vector3 position, GameObject item, GameObject poof) {
		GameObject p = Obj("Player" + n, null, position.x, position.y, position.z);
		p.tag = "Player";
		p.layer = 8;
		p.AddComponent<CharacterController>().height = 1; // standing on the floor at the height PlayerMovement2's ground casts reach
		p.AddComponent<CapsuleCollider>().enabled = false; // PlayerMovement2 turns it on once the player has moved
		p.AddComponent<Rigidbody>().isKinematic = true; // a monster's AttackIt needs the player's rigidbody
		p.AddComponent<RBPush>();
		Look(p);
		Animate anim = p.AddComponent<Animate>();
		PlayerMovement2 pm = p.AddComponent<PlayerMovement2>();
		Inventory inv = p.AddComponent<Inventory>();
		SetPlayerColor spc = p.AddComponent<SetPlayerColor>();
		anim.uvAnimationTileX = 4;
		anim.uvAnimationTileY = 2;
		Anis(p, "idle", "walk", "jump", "atk1", "use", "ghost", "special");

		GameObject feet = Obj("Feet", p, 0, -0.4f, 0);
		Look(feet);
		Animate feetAnim = feet.AddComponent<Animate>();
		feetAnim.uvAnimationTileX = 4;
		feetAnim.uvAnimationTileY = 2;
		Anis(feet, "idle", "walk", "jump");

		pm.num = n.ToString();
		pm.playername = "Player " + n;
		pm.Feets = feet;
		pm.mask = 1; // the Default layer, where the floors are
		pm.jumppower = 5;
		pm.ghostspeed = 2;
		pm.ghostjump = 0.1f;
		pm.landpoof = pm.party = pm.DeathParty = pm.CritParty = pm.LvlEffect = poof;
		pm.land = new AudioClip { name = "land" };
		pm.speedup = new AudioClip { name = "speedup" };
		pm.hurtsound = new AudioClip { name = "hurt" };
		pm.diesound = new AudioClip { name = "die" };
		pm.mylight = Obj("Light", p, 0, 1, -1).AddComponent<Light>();
		GameObject charge = Obj("ChargeParty", p, 0, 0, 0);
		charge.AddComponent<AudioSource>();
		charge.AddComponent<ParticleEmitter>();
		pm.chargeparty = charge;
		pm.GhostParty = Obj("GhostParty", p, 0, 0, 0);
		pm.GhostParty.AddComponent<ParticleEmitter>();
		pm.SleepZ = Obj("SleepZ", p, 0, 1, 0);
		pm.SleepZ.AddComponent<ParticleEmitter>();
		pm.GhostMat = Mat();

		// The HUD of this player.
		GameObject hud = new GameObject("HUD" + n);
		GameObject status = Obj("Status", hud, 0, 0, 0);
		status.AddComponent<UISprite>();
		pm.Status = status.AddComponent<TweenAlpha>();
		pm.namel = Label(hud, "Name");
		pm.hpl = Label(hud, "HP");
		pm.hpl.gameObject.AddComponent<TweenColor>();
		pm.defl = Label(hud, "Def");
		pm.defl.gameObject.AddComponent<TweenColor>();
		pm.strl = Label(hud, "Str");
		pm.strl.gameObject.AddComponent<TweenColor>();
		pm.xpl = Label(hud, "XP");
		pm.xpl.gameObject.AddComponent<TweenColor>();
		pm.goldl = Label(hud, "Gold");
		pm.goldl.gameObject.AddComponent<TweenColor>();
		pm.orb = Label(hud, "Orbs");
		inv.nItemName = Label(hud, "ItemName");
		inv.nAppleCounter = Label(hud, "ItemCount");
		inv.nslot1 = Obj("Slot1", hud, 0, 0, 0).AddComponent<UISprite>();
		inv.nslot2 = Obj("Slot2", hud, 0, 0, 0).AddComponent<UISprite>();
		inv.nslot3 = Obj("Slot3", hud, 0, 0, 0).AddComponent<UISprite>();
		inv.Stuff = new List<GameObject> { item };
		inv.itemswitch = new AudioClip { name = "itemswitch" };
		inv.itemdrop = new AudioClip { name = "itemdrop" };

		spc.feet = feet;
		spc.Guy = spc.Girl = Texture();
		spc.GuyFeet = spc.GirlFeet = Texture();
		spc.Guybump = spc.Girlbump = Texture();
		return p;
	}

	// An "Ani" child holding one Ani per animation name, two frames each on a 4x2 sheet.
	public static void Anis(GameObject owner, params string[] names) {
		GameObject ani = Obj("Ani", owner, 0, 0, 0);
		for (int i = 0; i < names.Length; i++) {
			Ani a = Obj(names[i], ani, 0, 0, 0).AddComponent<Ani>();
			a.speed = 0.1f;
			a.start = (2 * i) % 8;
			a.end = a.start + 1;
			a.once = names[i] == "atk1" || names[i] == "use";
			a.VolDist = false;
		}
	}

	// A floor tile two units long, with its "1End" where the next tile goes.
	public static GameObject TileShape(string name) {
		GameObject t = new GameObject(name);
		Floor(t, 0, 2, false, false);
		Look(t);
		Obj("1End", t, 2, 0, 0);
		return t;
	}

	// A floor from x0 to x1 of go, 4 deep, with a back wall, a front edge and the walls of the ends asked for.
	public static void Floor(GameObject go, float x0, float x1, bool left, bool right) {
		float mid = (x0 + x1) / 2, len = x1 - x0;
		Box(go, new Vector3(mid, -0.5f, 0), new Vector3(len, 1, 4), false);
		Box(go, new Vector3(mid, 1.5f, 2.25f), new Vector3(len, 4, 0.5f), false);
		Box(go, new Vector3(mid, 0.25f, -2.25f), new Vector3(len, 1.5f, 0.5f), false);
		if (left) Box(go, new Vector3(x0 + 0.25f, 1.5f, 0), new Vector3(0.5f, 4, 4), false);
		if (right) Box(go, new Vector3(x1 - 0.25f, 1.5f, 0), new Vector3(0.5f, 4, 4), false);
	}

	public static GameObject Tile(string name) { return Prefab(TileShape(name)); }

	// A room's end, closed on the left or the right.
	public static GameObject Cap(string name, bool left) {
		GameObject t = new GameObject(name);
		Floor(t, 0, 1, left, !left);
		Obj("1End", t, 1, 0, 0);
		return t;
	}

	// A tile with a door at its back ("Door": Doors, a trigger box, a renderer, a backlight).
	public static GameObject DoorTile(string name, bool secret) {
		GameObject t = TileShape(name);
		GameObject door = Obj("Door", t, 1, 0.5f, 1);
		Doors d = door.AddComponent<Doors>();
		d.secret = secret;
		d.black = Color.black;
		d.wentcolor = Color.yellow;
		Box(door, new Vector3(0, 0, 0), new Vector3(1, 2, 1), true);
		Look(door);
		d.backlight = Obj("Backlight", door, 0, 1, 0.5f);
		d.backlight.AddComponent<Light>();
		return Prefab(t);
	}

	// A tile with stairs at its back (child named child: Stairs and a trigger box).
	public static GameObject StairsTile(string name, string child) {
		GameObject t = TileShape(name);
		GameObject s = Obj(child, t, 1, 0.5f, 1);
		s.AddComponent<Stairs>();
		Box(s, new Vector3(0, 0, 0), new Vector3(1, 2, 1), true);
		return Prefab(t);
	}

	public static GameObject Coin(string name, int amt) {
		GameObject c = new GameObject(name);
		CoinGet cg = c.AddComponent<CoinGet>();
		cg.amt = amt;
		cg.ping = new AudioClip { name = "ping" };
		Sphere(c, true);
		c.AddComponent<Rigidbody>();
		Look(c);
		return Prefab(c);
	}

	// A monster prefab of floors min..max.
	public static GameObject Monster(string name, int min, int max) {
		GameObject m = Monster(null, name, 0).gameObject;
		Level(m, min, max);
		return Prefab(m);
	}

	/// <summary>
	/// The game's monster at local x of parent: a body with its animations, its music (MusicTag),
	/// an aggro box ("Aggro": evilHitBox), an attack box ("AttackBox") and its effects.
	/// </summary>
	public static BadGuyMovement Monster(GameObject parent, string name, float x) {
		GameObject m = Obj(name, parent, x, 0.5f, 0);
		m.tag = "BadGuy";
		m.AddComponent<Rigidbody>();
		m.AddComponent<CapsuleCollider>().center = new Vector3(0, 0.5f, 0);
		Look(m);
		m.AddComponent<MusicTag>().mtag = name; // the song part of its kind
		Animate a = m.AddComponent<Animate>();
		a.uvAnimationTileX = 4;
		a.uvAnimationTileY = 2;
		Anis(m, "idle", "walk", "atk1", "special", "atk2");
		BadGuyMovement b = m.AddComponent<BadGuyMovement>();
		b.party = b.DeathParty = b.CritParty = Poof;
		b.xpobj = Xp;
		b.Gold = 30;
		Box(Obj("Aggro", m, 0, 0, 0), Vector3.zero, new Vector3(1, 1, 1), true).gameObject.AddComponent<evilHitBox>();
		Box(Obj("AttackBox", m, 0, 0, 0), Vector3.zero, new Vector3(1, 1, 1), true).gameObject.AddComponent<AttackBox>();
		return b;
	}

	// A crate (Crates) that breaks into what it holds.
	public static GameObject Crate() {
		GameObject c = new GameObject("Crate");
		c.tag = "Stuff";
		c.AddComponent<Crates>().party = Poof;
		Box(c, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), false);
		c.AddComponent<Rigidbody>();
		Look(c);
		Level(c, 0, 27);
		return Prefab(c);
	}

	// A thing at local x of parent with a trigger box, an audio source and T.
	public static T Thing<T>(GameObject parent, string name, float x) where T : Component {
		GameObject g = Obj(name, parent, x, 0.5f, 0);
		Box(g, Vector3.zero, new Vector3(1, 1, 1), true);
		g.AddComponent<AudioSource>();
		return g.AddComponent<T>();
	}

	// NPC rooms: a shop whose box sells one of Kami's weapons at its level's price.
	public static GameObject ShopTile() {
		GameObject t = TileShape("Shop");
		ItemShop shop = Thing<ItemShop>(t, "Shop", 1);
		shopitem box = Thing<shopitem>(shop.gameObject, "Box", 0);
		box.shoptxt = Obj("Price", shop.gameObject, 0, 1, 0).AddComponent<TextMesh>();
		box.toomuch = new AudioClip { name = "toomuch" };
		shop.SelectionBoxes = new[] { box.gameObject };
		return Prefab(t);
	}

	// A gamble that sells three crates holding insides.
	public static GameObject GambleTile(GameObject crate, GameObject[] insides) {
		GameObject t = TileShape("Gamble");
		Gamble g = Thing<Gamble>(t, "Gamble", 0.5f);
		g.crate = crate;
		g.insides = insides;
		g.toomuch = new AudioClip { name = "toomuch" };
		g.text = Obj("Sign", t, 0.5f, 2, 0);
		g.spawnpoints = new[] { Obj("Left", t, 1, 1, -1).transform, Obj("Right", t, 1, 1, 1).transform, Obj("Mid", t, 1.5f, 1, 0).transform };
		return Prefab(t);
	}

	// A smith who walks to his anvil, and the counter where his upgrade is bought.
	public static GameObject SmithTile() {
		GameObject t = TileShape("Smith");
		BadGuyMovement smith = Monster(t, "Smith", 1.5f);
		smith.tag = "GoodGuy";
		smith.good = true;
		smith.transform.Find("Aggro").GetComponent<evilHitBox>().good = true;
		smith.gameObject.AddComponent<AudioSource>();
		Blacksmith bs = smith.gameObject.AddComponent<Blacksmith>();
		bs.Anvil = Obj("Anvil", t, 1.5f, 0.5f, 1);
		bs.UpgradeEffect = Poof;
		BuyanUpgrade counter = Thing<BuyanUpgrade>(t, "Counter", 0.5f);
		counter.theBlacksmith = smith.gameObject;
		counter.toomuch = new AudioClip { name = "toomuch" };
		return Prefab(t);
	}

	// The held form of an item (DropWhat, ItemStat) and its pickup (PickupItem), each naming the other.
	public static GameObject Held(string name, int jump, int speed, int def, int str) {
		GameObject held = new GameObject(name);
		Look(held);
		DropWhat dw = held.AddComponent<DropWhat>();
		ItemStat st = held.AddComponent<ItemStat>();
		st.Jump = jump; st.Speed = speed; st.Def = def; st.Str = str;
		dw.baseName = name;
		dw.iconname = name.ToLowerInvariant();
		Prefab(held);
		GameObject pickup = new GameObject(name);
		PickupItem pi = pickup.AddComponent<PickupItem>();
		pi.RealItem = held;
		pi.PickupSound = new AudioClip { name = "pickup" };
		pickup.AddComponent<ItemStat>();
		st.MoveStats(pickup);
		Box(pickup, new Vector3(0, 0, 0), new Vector3(0.5f, 0.5f, 0.5f), true);
		pickup.AddComponent<Rigidbody>();
		Look(pickup);
		dw.DropItem = Prefab(pickup);
		return held;
	}

	// An item's pickup, sorted for floors min..max.
	public static GameObject Item(string name, int min, int max, int jump, int speed, int def, int str) {
		GameObject pickup = Held(name, jump, speed, def, str).GetComponent<DropWhat>().DropItem;
		Level(pickup, min, max);
		return pickup;
	}

	// A sword of floors min..max: its held form swings (SwingItem, an "AttackBox" child with attackbox).
	public static GameObject Sword(int min, int max) {
		GameObject pickup = Weapon("Sword", 1).GetComponent<DropWhat>().DropItem;
		Level(pickup, min, max);
		return pickup;
	}

	// The held form of a weapon of strength str that swings.
	public static GameObject Weapon(string name, int str) {
		GameObject held = Held(name, 0, 0, 0, str);
		Animate a = held.AddComponent<Animate>();
		a.uvAnimationTileX = 4;
		a.uvAnimationTileY = 2;
		Anis(held, "idle", "use");
		held.transform.Find("Ani/use").GetComponent<Ani>().weaponsync = true; // the body's attack follows the swing
		SwingItem si = held.AddComponent<SwingItem>();
		si.SwingSound = new AudioClip { name = "swing" };
		si.fullatk = true;
		GameObject box = Obj("AttackBox", held, -0.5f, 0, 0);
		box.AddComponent<attackbox>();
		Box(box, new Vector3(0, 0, 0), new Vector3(1, 1, 1), true);
		si.AttackBox = box;
		EngineHost.MarkPrefab(held);
		return held;
	}

	// A potion of kind key (one of Kami.Potions): drunk with PotionItem, it heals.
	public static GameObject Potion(string key) {
		GameObject held = Held("Potion", 0, 0, 0, 0);
		held.GetComponent<ItemStat>().stackable = true;
		held.AddComponent<PotionColorize>().PotionName = key;
		held.AddComponent<PotionItem>();
		held.AddComponent<Heal>();
		Animate a = held.AddComponent<Animate>();
		a.uvAnimationTileX = 4;
		a.uvAnimationTileY = 2;
		Anis(held, "idle", "use");
		EngineHost.MarkPrefab(held);
		GameObject pickup = held.GetComponent<DropWhat>().DropItem;
		pickup.AddComponent<PotionColorize>().PotionName = key;
		Level(pickup, 0, 27);
		return pickup;
	}

	public static void Level(GameObject go, int min, int max) {
		level l = go.AddComponent<level>();
		l.Min = min;
		l.Max = max;
	}

	// A menu entry at row i of parent: text, a renderer, a sound and a box for the pointer.
	public static T Option<T>(GameObject parent, string name, int i) where T : Component {
		GameObject o = Obj(name, parent, 0, -i, 0);
		o.AddComponent<TextMesh>().text = name;
		Look(o);
		o.AddComponent<AudioSource>();
		Box(o, new Vector3(0, 0, 0), new Vector3(4, 1, 1), false);
		return o.AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name) {
		return Obj(name, parent, 0, 0, 0).AddComponent<UILabel>();
	}

	public static GameObject Obj(string name, GameObject parent, float x, float y, float z) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Prefab(GameObject go) {
		EngineHost.MarkPrefab(go);
		return go;
	}

	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	public static void Sphere(GameObject go, bool trigger) {
		go.AddComponent<SphereCollider>().isTrigger = trigger;
	}

	public static Texture2D Texture() { return new Texture2D(8, 8); }

	public static Material Mat() {
		Material m = new Material(Shader.Find("Diffuse"));
		m.mainTexture = Texture();
		return m;
	}

	public static void Look(GameObject go) {
		go.AddComponent<Renderer>().materials = new[] { Mat() };
	}
}
