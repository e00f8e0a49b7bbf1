// Jobs 7, 9, 19, 22: player names, looks, music and animation, on the example's Dungeon scene.
using UnityEngine;
using Xunit;

public class LooksTests {
	// Player 1's name label, with its on-screen keyboard and input box hidden until it is clicked.
	static NameSet NameLabel() { return Game.Find<NameSet>("Name1"); }

	// A mouse click on target: the press is seen over it, the keyboard opens on the release.
	static void Click(Component target) {
		// The pointer is set before the press so the press lands over the target, and the release
		// comes a frame later.
		EngineHost.Point(target.gameObject);
		EngineHost.PressMouse(0);
		Game.Frames(1);
		EngineHost.ReleaseMouse(0);
		Game.Frames(1);
	}

	/// <summary>
	/// Each label gets a frame of its own so the keys are handled in the given order; the extra
	/// frame after the last lets its result settle.
	/// </summary>
	static void Tap(params string[] labels) {
		foreach (string l in labels) {
			EngineHost.Click(l);
			Game.Frames(1);
		}
		Game.Frames(1);
	}

	/// <summary>
	/// The cast assumes the material's main texture is a Texture2D.
	/// </summary>
	static Color Pixel(GameObject go, int i) {
		return ((Texture2D)go.renderer.material.mainTexture).GetPixels()[i];
	}

	[Fact]
	public void Job07_NameTypedOnTheKeyboardOrIntoTheInputBoxIsSubmittedSavedAndShown() {
		Kami k = Game.Dungeon();
		NameSet n = NameLabel();
		Click(n);
		Assert.True(k.CConfig);
		Assert.Equal(k.thecamotron.vNames, k.thecamotron.Target);
		// Three Backspaces leave "Playe", then r, Space, Shift and Z complete "Player Z", as the
		// next assert checks.
		Tap("Backspace", "Backspace", "Backspace", "r", "Space", "Shift", "Z");
		Assert.Equal("Player Z", n.InputBox.text);
		Game.Hold("Return");
		Assert.Equal("Player Z", PlayerPrefs.GetString("plrname1"));
		Assert.Equal("Player Z", Game.Find<PlayerMovement2>("Player1").namel.text);
		Assert.Equal("Player Z", n.GetComponent<TextMesh>().text);
		Assert.False(k.CConfig);
		Assert.False(n.keyboard.gameObject.activeSelf);

		// Opened with Use from the controls menu: typed into the input box, Return submits.
		for (int i = 0; i < 5; i++) Game.Hold("DownArrow"); // the controls menu's Name1
		Game.Hold("X");
		// Eight backspaces clear the eight characters of "Player Z" before "Ada" is typed.
		EngineHost.Type("\b\b\b\b\b\b\b\bAda");
		Game.Frames(1);
		Game.Hold("Return");
		Assert.Equal("Ada", PlayerPrefs.GetString("plrname1"));
		Assert.Equal("Ada", n.GetComponent<TextMesh>().text);
		Assert.False(n.InputBox.gameObject.activeSelf);
		Game.NoExceptions();
	}

	[Fact]
	public void BackspaceOnAnEmptyNameDoesNothing() {
		Game.Dungeon();
		NameSet n = NameLabel();
		Click(n);
		// Nine Backspaces run past an empty name without error; only the q is then saved by Done.
		Tap("Backspace", "Backspace", "Backspace", "Backspace", "Backspace", "Backspace", "Backspace", "Backspace", "Backspace", "q", "Done");
		Assert.Equal("q", PlayerPrefs.GetString("plrname1"));
		Game.NoExceptions();
	}

	[Fact]
	public void Job07_NameWindowOpenedByTheMouseSetsAllFourTypedNames() {
		Game.Dungeon();
		NameSet label = NameLabel();
		NameSetButton b = Game.Find<NameSetButton>("Names");
		EngineHost.Point(b.gameObject);
		EngineHost.PressMouse(0);
		Game.Frames(1);
		// While the mouse is held the button shows white; after Set and Return it goes back to
		// gray.
		Assert.Equal(Color.white, b.renderer.material.color);
		EngineHost.ReleaseMouse(0);
		EngineHost.Point(null);
		string[] names = { "Annabelle the Gr", "Bo", "Cy", "Di" };
		for (int i = 0; i < 4; i++) {
			EngineHost.Focus(i);
			// "Annabelle the Great" has 19 characters, and only its first 16, "Annabelle the Gr",
			// are kept.
			EngineHost.Type(i == 0 ? "Annabelle the Great" : names[i]); // cut to 16
			Game.Frames(1);
		}
		EngineHost.Click("Set and Return");
		Game.Frames(1);
		Assert.Equal(Color.gray, b.renderer.material.color);
		for (int i = 0; i < 4; i++) {
			Assert.Equal(names[i], PlayerPrefs.GetString("plrname" + (i + 1)));
			Assert.Equal(names[i], Game.Find<PlayerMovement2>("Player" + (i + 1)).namel.text);
		}
		Assert.Equal(names[0], label.GetComponent<TextMesh>().text);
		Game.NoExceptions();
	}

	[Fact]
	public void Job09_SavedLooksPolyMorphBoltAndBathroomSwitchGender() {
		Game.Fresh();
		PlayerPrefsX.SetBool("PBoy1", true);
		PlayerPrefsX.SetColor("PColorS1", Color.green);
		DungeonScene.Build();
		// Pixel 0 marks where the shirt colour is painted and pixel 1 marks the hair.
		Texture2D marked = new Texture2D(2, 1); // a shirt marker (red) and a hair marker (blue)
		marked.SetPixels(new[] { new Color(1, 0, 0, 1), new Color(0, 0, 1, 1) });
		GameObject p = GameObject.Find("Player1");
		SetPlayerColor spc = p.GetComponent<SetPlayerColor>();
		spc.Guy = spc.Girl = marked;
		GameObject npc = new GameObject("Npc");
		// A bare object with SetColor checks that its hair pixel takes one of Kami's HairColors.
		npc.AddComponent<Renderer>().material = new Material(Shader.Find("Diffuse")) { mainTexture = marked };
		npc.AddComponent<SetColor>();
		Game.Frames(2);
		PlayerMovement2 pm = p.GetComponent<PlayerMovement2>();
		Assert.True(pm.boy);
		Assert.Equal(Color.green, Pixel(p, 0));
		Assert.Contains(Pixel(npc, 1), Kami.Inst.HairColors);

		GameObject bolt = new GameObject("Bolt");
		bolt.AddComponent<PolyMorph>();
		DungeonScene.Sphere(bolt, true);
		bolt.transform.position = p.transform.position;
		Game.Frames(2);
		Assert.True(bolt == null);
		Assert.False(pm.boy);
		Assert.False(PlayerPrefsX.GetBool("PBoy1", true));
		// The shirt now takes whatever colour is saved under PColorS1 after the swap.
		Assert.Equal(PlayerPrefsX.GetColor("PColorS1", new Color(0, 0, 0, 0)), Pixel(p, 0));

		Bathroom mens = DungeonScene.Obj("Mens", null, 10, 0, 0).AddComponent<Bathroom>();
		Bathroom womens = DungeonScene.Obj("Womens", null, 20, 0, 0).AddComponent<Bathroom>();
		mens.mens = true;
		mens.OtherGender = womens.gameObject;
		womens.OtherGender = mens.gameObject;
		foreach (Bathroom b in new[] { mens, womens }) DungeonScene.Box(b.gameObject, Vector3.zero, Vector3.one, true);
		Game.Frames(1);
		// HP and XP are moved off their defaults so that the bathroom's restore to MaxHP and reset
		// to 0 can be seen.
		pm.HP = 3;
		pm.XP = 5;
		p.transform.position = womens.transform.position;
		Game.Frames(2); // in the mens' room the swap is not undone: it was marked occupied
		Assert.True(pm.boy);
		// Entering the womens' room sends the player to the mens' room at x 10, so the gender swap
		// is undone.
		Assert.Equal(new Vector3(10, 0.25f, 0), p.transform.position);
		Assert.Equal(pm.MaxHP, pm.HP);
		Assert.Equal(0, pm.XP);
		Assert.True(mens.occupied);
		Game.NoExceptions();
	}

	[Fact]
	public void Job19_MusicMixesASourceForTheMonstersInTheRoomWeighingThoseInViewThriceAndFadesItOut() {
		Game.Dungeon();
		MusicControl mus = GameObject.Find("Song").transform.parent.GetComponent<MusicControl>(); // "Music" also names a setting
		mus.maxnum = 1000; // no cap: the points show
		GameObject[] monsters = new GameObject[2];
		for (int i = 0; i < 2; i++) { // the scene's slimes, in front of the menu's camera and behind it
			monsters[i] = DungeonScene.Monster(GameObject.Find("Menu"), "Slime", 0).gameObject;
			monsters[i].transform.localPosition = new Vector3(0, 0, i == 0 ? 10 : -300);
			monsters[i].rigidbody.useGravity = false;
		}
		Game.Frames(20);
		MonsterMusic slime = mus.Song.transform.Find("Slime").GetComponent<MonsterMusic>();
		Assert.InRange(slime.Clips.Length, 1, 5);
		MusicControl.MData md = Assert.Single(mus.Sources).Value;
		// Worked number: the slime in view counts 3 × 50 and the one behind the camera 50, over
		// maxnum 1000; with 2 clips the mix volume is 2 × 200 / 1000 = 0.4.
		Assert.Equal(slime.Clips.Length * (3 * 50 + 50) / 1000f, md.vol, 3);
		Assert.Equal("blank", md.source.audio.clip.name);
		Assert.True(md.source.audio.isPlaying);
		// The live volume lies between 0.01 and the target, showing that the source is still
		// fading in.
		Assert.InRange(md.source.audio.volume, 0.01f, md.vol);
		Assert.True(md.source.audio.time > 0);
		Assert.Equal(mus.Song.audio.time, md.source.audio.time); // in step with the song
		foreach (GameObject m in monsters) m.SetActive(false);
		// 150 frames of 0.02 s give 3 seconds for the source to fade out and be removed.
		Game.Frames(150);
		Assert.Empty(mus.Sources);
		Assert.True(md.source == null);
		Game.NoExceptions();
	}

	[Fact]
	public void Job22_AnimateStepsFramesAndGhostShowsTheWholeTexture() {
		Game.Playing();
		GameObject p = GameObject.Find("Player1");
		Material m = p.renderer.material;
		// A scale of 0.25 by 0.5 shows one frame of a sheet four frames wide and two high.
		Assert.Equal(new Vector2(0.25f, 0.5f), m.mainTextureScale);
		float x = m.mainTextureOffset.x;
		// Six frames are 0.12 s, past the 0.1 s idle step, so the offset has moved on.
		Game.Frames(6); // idle: frames 0 and 1 at 0.1 s
		Assert.NotEqual(x, m.mainTextureOffset.x);
		p.SendMessage("SetAni", "ghost");
		Game.Frames(10);
		// The ghost look shows the whole texture, with scale 1 and offset 0.
		Assert.Equal(new Vector2(1, 1), m.mainTextureScale);
		Assert.Equal(new Vector2(0, 0), m.mainTextureOffset);
		Game.NoExceptions();
	}
}
