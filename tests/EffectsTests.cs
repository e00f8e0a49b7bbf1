// Jobs 15 (spawners), 18 (screen pieces), 19 (sounds by distance) and 22 (effects), on the example's Dungeon scene.
using System;
using UnityEngine;
using Xunit;

public class EffectsTests {
	// Hears what spawners tell a room or a father.
	public class Tally : MonoBehaviour {
		/// <summary>
		/// Spawn messages received.
		/// </summary>
		public int spawns;
		/// <summary>
		/// The last minion passed in by AddMinion.
		/// </summary>
		public GameObject minion;
		void Spawn() { spawns++; }
		void AddMinion(GameObject m) { minion = m; }
	}

	static GameObject Thing(string name, string tag) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.AddComponent<Rigidbody>().useGravity = false; // weightless: the checks see where things were put and how tossed
		return DungeonScene.Prefab(g);
	}

	/// <summary>
	/// Only active objects count, as FindGameObjectsWithTag gives them.
	/// </summary>
	static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }

	static void Near(Vector3 want, Vector3 got, float by = 0.01f) {
		Assert.True(Vector3.Distance(want, got) < by, "want " + want + ", got " + got);
	}

	// A whole number in -5..4, as Random.Range(-5, 5) gives.
	static void Whole(float f) {
		Assert.InRange(f, -5, 4);
		Assert.Equal(Math.Round(f), f);
	}

	[Fact]
	public void Job15_SpawnersThrowersAndFountainsMakeTheirThings() {
		GameObject room = MonsterTests.Room();
		// Floor 1 is the floor ItemSpawn draws for.
		Kami.Inst.Floor = 1;
		Tally roomTally = room.AddComponent<Tally>();
		GameObject spot = DungeonScene.Obj("Spot", room, 2, 0, 0);
		GameObject item = DungeonScene.Obj("ItemSpawn", spot, 0, 1, 0);
		item.AddComponent<ItemSpawn>();

		// The Minis are checked within ±1 of (-50, 5, 0), so the room stands at x -50 and
		// randscale 1 sets the spread.
		s5kspawner five = DungeonScene.Obj("S5k", room, 0, 5, 0).AddComponent<s5kspawner>();
		five.MM = Thing("Mini", "Mini");
		// A new Mini every 0.05 s, so all five are made within the 30 frames below.
		five.tim = 0.05f;
		five.randscale = 1;

		GameObject boss = DungeonScene.Obj("Boss", room, 1, 0, 0);
		Tally bossTally = boss.AddComponent<Tally>();
		// The egg starts outside the room; its gravity and solid box let it land.
		GameObject egg = DungeonScene.Obj("Egg", null, -48, 3, 0);
		egg.AddComponent<Rigidbody>();
		DungeonScene.Box(egg, Vector3.zero, Vector3.one, true);
		ShootDownMake sdm = egg.AddComponent<ShootDownMake>();
		sdm.SpawnWhat = Thing("Hatchling", "Hatch");
		sdm.Party = Thing("Poof", "Untagged");
		sdm.offset = new Vector3(0, 1, 0);
		// The egg is told its father before any frame, and the hatchling later reaches that father
		// through AddMinion.
		egg.SendMessage("SetFather", boss);

		GameObject die = DungeonScene.Obj("Die", room, 3, 2, 0);
		die.AddComponent<Rigidbody>();
		ShootDownMakeRandom sdr = die.AddComponent<ShootDownMakeRandom>();
		sdr.SpawnWhat = new[] { Thing("A", "Rnd"), Thing("B", "Rnd") };
		sdr.Party = sdm.Party;

		CoinFountain fountain = DungeonScene.Obj("Fountain", room, 0, 1, 0).AddComponent<CoinFountain>();
		fountain.gameObject.AddComponent<AudioSource>();
		fountain.coin = Thing("Penny", "Penny");
		// Two coins are asked for and three are expected, CoinCount + 1.
		fountain.CoinCount = 2;
		fountain.CPS = 0.05f;

		BeingCrazy crazy = DungeonScene.Obj("Crazy", null, -45, 1, 0).AddComponent<BeingCrazy>();
		crazy.Crate = Thing("Barrel", "Barrel");
		Game.Frames(1);

		// ItemSpawn: one thing of floor 1, whatever GetItem rolled, in the spot; the room is told.
		Assert.Equal(2, spot.transform.childCount);
		Transform got = spot.transform.GetChild(1);
		Assert.EndsWith("(Clone)", got.name);
		CapsuleCollider cap = got.GetComponent<CapsuleCollider>();
		// Placed at the ItemSpawn's height of 1, lowered by a capsule's scaled centre: a centre of
		// 0.5 at scale 1 gives 0.5.
		Assert.Equal(1 - (cap != null ? cap.center.y * got.localScale.y : 0), got.position.y, 2);
		Assert.Equal(1, roomTally.spawns);

		// ShootDownMake: thrown up and sideways; one set down on two solids at once (the tavern's floor, at its back wall)
		// hatches once, for its father.
		Vector3 v = egg.rigidbody.velocity;
		// Thrown up at 1, then one frame of gravity is taken off: 1 − 9.81 × Dt.
		Assert.Equal(1 - 9.81f * Game.Dt, v.y, 4);
		Whole(v.x);
		Whole(v.z);
		Vector3 at = new Vector3(-53, 0.5f, 1.5f);
		egg.transform.position = at;
		egg.rigidbody.velocity = Vector3.zero;
		// After one frame on the ground the egg is gone and has made exactly one hatchling.
		Game.Frames(1);
		Assert.True(egg == null);
		Assert.Equal(1, Count("Hatch"));
		GameObject hatch = bossTally.minion;
		// The hatchling stands 1 above where the egg was, at (-53, 1.5, 1.5), and sits in the room
		// though the egg did not.
		Near(at + sdm.offset, hatch.transform.position);
		Assert.Same(room.transform, hatch.transform.parent);

		// s5kspawner: five within randscale, then gone; CoinFountain: CoinCount + 1 coins tossed up.
		die.rigidbody.isKinematic = true;
		// 30 frames let the spawner finish its five and the fountain its coins; both then destroy
		// themselves.
		Game.Frames(30);
		Assert.True(five == null);
		Assert.Equal(5, Count("Mini"));
		// Each Mini's x, y and z are measured against (-50, 5, 0).
		foreach (GameObject m in GameObject.FindGameObjectsWithTag("Mini"))
			foreach (float d in new[] { m.transform.position.x + 50, m.transform.position.y - 5, m.transform.position.z })
				Assert.InRange(d, -1, 1);
		Assert.True(fountain == null);
		Assert.Equal(3, Count("Penny"));
		foreach (GameObject p in GameObject.FindGameObjectsWithTag("Penny")) {
			// Coins go up at 4 to 5 and sideways at a whole speed.
			Whole(p.rigidbody.velocity.x);
			Assert.InRange(p.rigidbody.velocity.y, 4, 5);
		}

		// BeingCrazy: crates keep coming into the camera's room.
		int crates = Count("Barrel");
		Assert.True(crates > 0);
		// Barrels are put in the room the camera is in.
		Assert.Same(room.transform, GameObject.Find("Barrel(Clone)").transform.parent);

		// ShootDownMakeRandom: after five seconds one of its things, named "Random", joins its parent.
		at = die.transform.position;
		// 20 steps of 0.25 s make 5 s.
		for (int i = 0; i < 20; i++) EngineHost.Frame(0.25f);
		Assert.True(Count("Barrel") > crates);
		// The die is gone. One of A or B has replaced it, renamed Random, in the room and at the
		// die's place.
		Assert.True(die == null);
		Assert.Equal(1, Count("Rnd"));
		GameObject rnd = GameObject.Find("Random");
		Assert.Same(room.transform, rnd.transform.parent);
		Near(at, rnd.transform.position);
		Game.NoExceptions();
	}
	[Fact]
	public void Job18_ScreenPiecesHoldTheirCornersAndBob() {
		Kami k = Game.Dungeon();
		CornerGUI corner = new GameObject("Corner").AddComponent<CornerGUI>();
		corner.right = corner.top = true;
		CornerGUI mid = new GameObject("Mid").AddComponent<CornerGUI>();
		mid.right = mid.center = true;
		CreditCenter credit = new GameObject("Credit").AddComponent<CreditCenter>();
		credit.right = true;
		corner.Offset = mid.Offset = credit.Offset = new Vector3(10, 20, 50);
		GUIbounce bob = DungeonScene.Obj("Bob", null, 0, 3, 0).AddComponent<GUIbounce>();
		k.roundy = 1000; // so the camera comes to rest (see MenuCameraTests)
		// 20 steps of 0.25 s make 5 s of frames.
		for (int i = 0; i < 20; i++) EngineHost.Frame(0.25f);
		Camera cam = Camera.main;
		float w = Screen.width, h = Screen.height;
		// With right and top, the offset (10,20,50) is taken from the top right corner, 50 deep
		// into the view: screen point (w − 10, h − 20).
		Near(cam.ScreenToWorldPoint(new Vector3(w - 10, h - 20, 50)), corner.transform.position);
		// With center, x is the middle of the screen though right is set, and y is 20 below the
		// middle.
		Near(cam.ScreenToWorldPoint(new Vector3(w / 2, h / 2 - 20, 50)), mid.transform.position);
		// CreditCenter with right: across, the middle of the screen; up, 20 from the bottom.
		Near(cam.ScreenToWorldPoint(new Vector3(w / 2, 20, 50)), credit.transform.position);
		// 3 − 0.1·cos(50) ≈ 3 − 0.1 × 0.965 ≈ 2.904 after these frames.
		Assert.Equal(3 - Math.Cos(50) * 0.1, bob.transform.position.y, 3);

		Game.NoExceptions();
	}
	[Fact]
	public void Job19_SoundsFollowTheirDistanceToTheScreenAndPlayOnceInTheRoom() {
		GameObject room = MonsterTests.Room();
		Kami.Inst.roundy = 1000;
		CamOTron cot = Kami.Inst.thecamotron;
		for (int i = 0; i < 20; i++) EngineHost.Frame(0.25f); // the camera comes to rest
		// Points from the camera down by the camera's height, so things placed with it sit on the
		// ground below the camera.
		Vector3 below = new Vector3(0, -cot.y, 0);
		SoundWhenNearScreen near = DungeonScene.Obj("Near", null, 0, 0, 0).AddComponent<SoundWhenNearScreen>();
		near.gameObject.AddComponent<AudioSource>();
		near.distance = 20;
		// 5 to the side with a distance of 20 gives a volume of 1 − 5/20 = 0.75.
		near.transform.position = Camera.main.transform.position + below + new Vector3(5, 0, 0);
		GameObject owner = Sprite("Bell", null, "idle").gameObject;
		Ani ani = owner.transform.Find("Ani/idle").GetComponent<Ani>();
		ani.gameObject.AddComponent<AudioSource>();
		ani.sound = ani.VolDist = true;
		ani.distance = 10;
		ani.yrange = 2; // a band narrower than the view: an animation steps only while in view
		// 3 to the side with a distance of 10 gives 1 − 3/10 = 0.7.
		owner.transform.position = Kami.Inst.cam.transform.position + below + new Vector3(-3, 0, -cot.z);
		SoundOnce inRoom = DungeonScene.Obj("In", room, 0, 0, 0).AddComponent<SoundOnce>();
		SoundOnce outside = DungeonScene.Obj("Out", null, 0, 0, 0).AddComponent<SoundOnce>();
		inRoom.gameObject.AddComponent<AudioSource>();
		outside.gameObject.AddComponent<AudioSource>();
		Game.Frames(2);
		Assert.True(near.audio.isPlaying);
		Assert.Equal(0.75f, near.audio.volume, 3);
		Assert.Equal(0.7f, ani.audio.volume, 3);
		// Only the SoundOnce inside the room plays.
		Assert.True(inRoom.audio.isPlaying);
		Assert.False(outside.audio.isPlaying);

		// Out of the band above or below the screen: silent.
		near.transform.position += new Vector3(0, 20, 0);
		owner.transform.position += new Vector3(0, 3, 0);
		Game.Frames(1);
		Assert.False(near.audio.isPlaying);
		Assert.Equal(0, near.audio.volume);
		Assert.Equal(0, ani.audio.volume);
		Game.NoExceptions();
	}
	/// <summary>
	/// A lit, visible object with a T added.
	/// </summary>
	static T Lit<T>(string name) where T : Component {
		GameObject g = DungeonScene.Obj(name, null, 0, 0, 0);
		g.AddComponent<Light>();
		DungeonScene.Look(g);
		return g.AddComponent<T>();
	}

	[Fact]
	public void Job22_LightsSweepDimFlickerShiftAndShine() {
		Game.Dungeon();
		lightcolor sweep = Lit<lightcolor>("Sweep");
		sweep.color1 = Color.black;
		sweep.color2 = Color.white;
		lightscript dim = Lit<lightscript>("Dim");
		FlickerLight flicker = Lit<FlickerLight>("Flicker");
		flicker.flickerTime = 0.1f;
		flicker.flickerRange = 0.5f;
		Colorshift shift = Lit<Colorshift>("Shift");
		shift.l = shift.light;
		// Shift's colour runs from white toward a clear red over its timeout of 1, and then the
		// shift goes.
		shift.timeout = 1;
		shift.c1 = Color.white;
		shift.c2 = new Color(1, 0, 0, 0);
		shiny glint = Lit<shiny>("Glint");
		// boop starts dim's fade.
		dim.SendMessage("boop");
		Game.Frames(10);
		// After 10 frames: sweep's red is 0.4, dim is at 0.8, shift's green and intensity are 0.8,
		// and its material matches its light.
		Assert.Equal(0.4f, sweep.light.color.r, 2);
		Assert.Equal(0.8f, dim.light.intensity, 2);
		Assert.Equal(0.8f, shift.light.color.g, 2);
		Assert.Equal(0.8f, shift.light.intensity, 2);
		Assert.Equal(shift.light.color, shift.renderer.material.color);
		Game.Frames(25);
		Assert.Equal(0.6f, sweep.light.color.r, 2); // up to white and back
		Game.Frames(25);
		// Past its timeout the shift is destroyed, and dim has reached about 0.
		Assert.True(shift == null);
		Assert.InRange(dim.light.intensity, -0.03f, 0);

		// shiny: within any 3.5 s it flashes its glow material, then returns to its own.
		bool glowed = false, back = false;
		// Over 200 frames, glowed is set once the glow shader shows, and back once another shader
		// shows after it.
		for (int i = 0; i < 200; i++) {
			Game.Frames(1);
			if (glint.renderer.material.shader.name == "Transparent/Cutout/VertexLit") glowed = true;
			else if (glowed) back = true;
		}
		Assert.True(glowed && back);
		// dim stays out; flicker has moved away from 1 but stays within 1 ± 0.5.
		Assert.InRange(dim.light.intensity, -0.03f, 0);
		Assert.NotEqual(1, flicker.light.intensity);
		Assert.InRange(flicker.light.intensity, 0.5f, 1.5f);
		Game.NoExceptions();
	}

	[Fact]
	public void Job22_SpritesStepFadeSpinFlipWithTheirParentsAndRelight() {
		Game.Playing();
		GameObject p1 = GameObject.Find("Player1");
		GameObject sheet = DungeonScene.Obj("Sheet", null, 0, 0, 0);
		DungeonScene.Look(sheet);
		// A tiny speed makes the sheet step once a frame.
		sheet.AddComponent<animationyay>().speed = 0.01f;
		Ani vine = sheet.AddComponent<Ani>();
		vine.Vine = true;
		GameObject ghost = DungeonScene.Obj("Fader", null, 0, 0, 0);
		DungeonScene.Look(ghost);
		ghost.renderer.material.color = Color.red;
		ghost.AddComponent<FadeIn>();
		SpinIt spin = DungeonScene.Obj("Spin", null, 0, 0, 0).AddComponent<SpinIt>();
		spin.speed = 90;
		GameObject body = DungeonScene.Obj("Body", null, 0, 0, 0);
		Transform flip = DungeonScene.Obj("Flip", body, 1, 0, 0.3f).transform;
		flip.gameObject.AddComponent<ParentFlip>();
		Transform flip2 = DungeonScene.Obj("Flip2", DungeonScene.Obj("Mid", body, 0, 0, 0), 0, 2, 0.4f).transform;
		flip2.gameObject.AddComponent<ParentParentFlip>();
		GenderOffset hat = DungeonScene.Obj("Hat", p1, 0, 0, 0).AddComponent<GenderOffset>();
		hat.g = new Vector3(0, 1, 0);
		hat.b = new Vector3(0, 2, 0);
		greenskullfire skull = DungeonScene.Obj("Skull", null, 0, 0, 0).AddComponent<greenskullfire>();
		skull.Party = DungeonScene.Obj("Party", skull.gameObject, 0, 0, 0);
		skull.L = DungeonScene.Obj("L", skull.gameObject, 0, 0, 0);
		skull.waittime = 0.5f;

		// animationyay: a frame each step on its 4x4 sheet; after frame 7 it loops 4..7.
		Game.Frames(5);
		Assert.Equal(new Vector2(0.25f, 1.5f), sheet.renderer.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.25f, 0.25f), sheet.renderer.material.GetTextureScale("_MainTex"));
		Game.Frames(3);
		// Three frames later the x offset is back at 0, and the vine's end has been set between 4
		// and 6.
		Assert.Equal(new Vector2(0, 1.5f), sheet.renderer.material.GetTextureOffset("_MainTex"));
		Assert.InRange(vine.end, 4, 6);

		Game.Frames(17); // 0.5 s
		Assert.Equal(0.5f, ghost.renderer.material.color.a, 3);
		// 90° per second for 0.5 s gives 45°.
		Assert.Equal(45, spin.transform.localRotation.eulerAngles.y, 1);
		// While their holders face the default way, ParentFlip turns its local z to -0.3 and
		// ParentParentFlip turns its own to -0.4.
		Assert.Equal(new Vector3(1, 0, -0.3f), flip.localPosition);
		Assert.Equal(new Vector3(0, 2, -0.4f), flip2.localPosition);
		// hat.b (y 2) for a boy, hat.g (y 1) otherwise, with z 0.01.
		float y = p1.GetComponent<PlayerMovement2>().boy ? 2 : 1;
		Assert.Equal(new Vector3(0, y, 0.01f), hat.transform.localPosition);

		// With the body turned round the flips take back their positive z, and Player1 turning
		// round moves the hat to z -0.01.
		body.transform.rotation = Quaternion.Euler(0, 180, 0);
		Game.Hold("RightArrow"); // Player1 turns round
		skull.SendMessage("Activate");
		// Activate at once hides the light and the party and shrinks the skull to zero.
		Assert.False(skull.L.activeSelf || skull.Party.activeSelf);
		Assert.Equal(Vector3.zero, skull.transform.localScale);
		Game.Frames(1);
		Assert.Equal(new Vector3(1, 0, 0.3f), flip.localPosition);
		Assert.Equal(new Vector3(0, 2, 0.4f), flip2.localPosition);
		Assert.Equal(new Vector3(0, y, -0.01f), hat.transform.localPosition);

		// 30 frames, past the 0.5 s wait: light and party are on, the scale is (1,1,2), and the
		// ghost has finished fading to red.
		Game.Frames(30);
		Assert.Equal(Color.red, ghost.renderer.material.color);
		Assert.True(skull.L.activeSelf && skull.Party.activeSelf);
		Assert.Equal(new Vector3(1, 1, 2), skull.transform.localScale);
		ghost.SetActive(false);
		// Hidden and shown again, the fade restarts at alpha 0.
		ghost.SetActive(true);
		Assert.Equal(0, ghost.renderer.material.color.a);
		Game.Frames(12);
		ghost.SetActive(false); // cut short: shown again, it fades in afresh to its own colour
		ghost.SetActive(true);
		Assert.Equal(0, ghost.renderer.material.color.a);
		Game.Frames(55);
		Assert.Equal(Color.red, ghost.renderer.material.color);
		Game.NoExceptions();
	}

	/// <summary>
	/// A sprite 1 above its parent on a 4×2 sheet, holding the named animations.
	/// </summary>
	static Animate Sprite(string name, GameObject parent, params string[] anis) {
		GameObject g = DungeonScene.Obj(name, parent, 0, 1, 0);
		DungeonScene.Look(g);
		Animate a = g.AddComponent<Animate>();
		a.uvAnimationTileX = 4;
		a.uvAnimationTileY = 2;
		DungeonScene.Anis(g, anis);
		return a;
	}

	[Fact]
	public void Job22_CreditCaptionsFloorTextTavernExitAndStats() {
		Kami k = Game.Playing();
		Transform p1 = GameObject.Find("Player1").transform;
		Vector3 start = p1.position;
		Animate anim = Sprite("Bard", null, "idle", "special");
		GameObject npc = anim.gameObject;
		npc.transform.position = start; // in view
		GameObject box = DungeonScene.Obj("Credit", npc, -2, 0, 0); // a step left of Player1
		DungeonScene.Box(box, Vector3.zero, Vector3.one, true);
		NPCCredit credit = box.AddComponent<NPCCredit>();
		credit.CreditText = "Music";
		credit.whatdid = "Someone";
		credit.otherthing = Sprite("Note", npc, "idle").gameObject;
		credit.otherthing.SetActive(false);
		GameObject pan = new GameObject("CreditPanel");
		credit.CreditPan = pan.AddComponent<UIPanel>();
		inandout cap = pan.AddComponent<inandout>();
		cap.top = DungeonScene.Label(pan, "Top");
		cap.bot = DungeonScene.Label(pan, "Bot");
		TextMesh floorText = DungeonScene.Obj("FloorText", null, 0, 0, 0).AddComponent<TextMesh>();
		floorText.gameObject.AddComponent<FloorTxt>();
		GameObject down = new GameObject("DownSign");
		GameObject exit = DungeonScene.Obj("TavernExit", null, start.x - 1, start.y, 0); // around Player1 and the credit
		// 4 wide about start.x − 1, so from start.x − 3 to start.x + 1, covering both Player1 and
		// the credit.
		DungeonScene.Box(exit, Vector3.zero, new Vector3(4, 1, 1), true);
		OnTavEnter tav = exit.AddComponent<OnTavEnter>();
		tav.down = down;
		UILabel stat = DungeonScene.Label(pan, "Stat");
		stat.gameObject.AddComponent<ChangeStat>();
		Game.Frames(1);
		// Before any visit the caption is hidden and the floor text shows floor 0.
		Assert.False(cap.top.enabled || cap.bot.enabled);
		Assert.Equal("Level 0", floorText.text);

		// The credit: the NPC plays its special, shows its other thing, the caption fades in.
		p1.position = box.transform.position;
		// 40 frames on the credit box.
		Game.Frames(40);
		Assert.True(anim.renderer.material.GetTextureOffset("_MainTex").x >= 0.5f); // special's frames 2..3
		Assert.True(credit.otherthing.activeSelf);
		Assert.Equal(inandout.Fade.Show, cap.Fa);
		Assert.True(cap.top.enabled && cap.bot.enabled);
		Assert.Equal("Music", cap.top.text);
		Assert.Equal("Someone", cap.bot.text);
		// The caption is fully shown.
		Assert.Equal(1, cap.top.color.a);
		p1.position = start;
		Game.Frames(1);
		// Leaving the box hides the other thing; Player1 is still inside the exit box, so the down
		// sign shows.
		Assert.False(credit.otherthing.activeSelf);
		Assert.True(down.activeSelf);

		// FloorTxt past floor 26: one of its texts.
		k.Floor = 27;
		floorText = DungeonScene.Obj("FloorText2", null, 0, 0, 0).AddComponent<TextMesh>();
		floorText.gameObject.AddComponent<FloorTxt>().floortext = new[] { "The Deep" };
		Game.Frames(1);
		// The floor is set back to 0 after the one frame, so the check reads what that frame
		// wrote.
		k.Floor = 0;
		Assert.Equal("The Deep", floorText.text);

		// At start.x − 5 Player1 is out of the exit box (start.x − 3 to start.x + 1), so the sign
		// hides.
		p1.position = start + new Vector3(-5, 0, 0);
		Game.Frames(1);
		Assert.False(down.activeSelf);
		stat.SendMessage("Set", "Str 3");
		// Set changes the label at once, with no frame in between.
		Assert.Equal("Str 3", stat.text);
		Game.NoExceptions();
	}
}
