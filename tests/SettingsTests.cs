// Jobs 3, 4, 5, 6, 23: the settings, resolution, sound, controls and screenshot, through the example's menu.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests {
	// The engine's sync and listener outlive a scene (the screen is kept in the data folder): start each test from the same ones.
	static Kami Start() {
		QualitySettings.vSyncCount = 1;
		AudioListener.volume = 1;
		// Game.Dungeon builds the scene without pressing Play, so the menus are driven from their
		// first entry.
		return Game.Dungeon();
	}

	// Down n times on the menu keys (the highlight moves), then Use on the highlighted entry.
	static void Pick(int downs) {
		// Downs count from the entry used last, not from the menu's top. In Settings, Bloom is 2
		// downs and Full screen, VSync, Bump and Music follow at one each. Sound down is 8 from
		// the top.
		for (int i = 0; i < downs; i++) Game.Hold("DownArrow");
		Game.Hold("X");
	}

	static string Text(string name) { return Game.Find<TextMesh>(name).text; }

	[Fact]
	public void Job03_SettingsTogglesNoiseAndSavesIt() {
		Start();
		Pick(2); // Settings
		Pick(1); // Noise
		Assert.False(Camera.main.GetComponent<NoiseAndGrain>().enabled);
		Assert.Equal("Noise Effect [OFF]", Text("Noise"));
		// The setting is written at once to playerprefs.txt in the data folder, as a tab-separated
		// name and value.
		Assert.Contains("noise\t0", File.ReadAllText(Path.Combine(EngineHost.DataPath, "playerprefs.txt")));
		Game.NoExceptions();
	}

	[Fact]
	public void SettingsSavedAreAppliedByLoadConfigAtTheNextStart() {
		Kami k = Start();
		Pick(2);
		Pick(2); // Bloom
		Pick(1); // Full screen, saved under the name LoadConfig reads
		Pick(1); // VSync
		Pick(1); // Bump
		Pick(1); // Music
		Assert.False(k.audio.isPlaying);
		string saved = Path.Combine(EngineHost.DataPath, "playerprefs.txt");
		// Fresh starts a new data folder, so the saved file is copied into it. vSync is forced
		// back to 1 so that the 0 read after the build can only come from that file.
		Game.Fresh();
		File.Copy(saved, Path.Combine(EngineHost.DataPath, "playerprefs.txt"));
		QualitySettings.vSyncCount = 1;
		DungeonScene.Build();
		Game.Frames(2);
		Assert.False(Camera.main.GetComponent<BloomAndLensFlares>().enabled);
		Assert.True(Camera.main.GetComponent<NoiseAndGrain>().enabled);
		Assert.Equal(0, QualitySettings.vSyncCount);
		Assert.True(Kami.Inst.fullscreen);
		// Turning Bump off shows up as the VertexLit rendering path.
		Assert.Equal(RenderingPath.VertexLit, Camera.main.renderingPath);
		Assert.False(Kami.Inst.audio.isPlaying);
		Assert.Equal("Music [OFF]", Text("Music"));
		Assert.Equal("Bumpmapping [OFF]", Text("Bump"));
		Game.NoExceptions();
	}

	[Fact]
	public void Job04_ResolutionStepsUpGoesFullScreenAndApplies() {
		Kami k = Start();
		// Index 2 is 1024x768, and one step up is 1280x720.
		Assert.Equal(2, k.resindex); // 1024x768
		Pick(4); // Resolution
		Pick(1); // up
		Assert.Equal("1280x720", Text("ResText"));
		Pick(2); // full screen
		Pick(1); // apply
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.True(Screen.fullScreen);
		Assert.Equal(1280, PlayerPrefs.GetInt("wres"));
		Assert.Equal(1, PlayerPrefs.GetInt("fullscreen"));
		string kept = EngineHost.DataPath;
		// Fresh after Close brings a new, empty data folder. Restoring the kept path before the
		// build shows that the resolution, full screen and both FullScreen labels are read back
		// from the file.
		EngineHost.Close();
		Game.Fresh();
		Assert.Equal(1024, Screen.width); // a new data folder kept nothing
		EngineHost.DataPath = kept; // started again on the same one
		DungeonScene.Build();
		Game.Frames(2);
		Assert.Equal(1280, Screen.width);
		Assert.Equal(720, Screen.height);
		Assert.True(Screen.fullScreen);
		Assert.Equal("1280x720", Text("ResText"));
		Assert.Equal("Full Screen [ON]", GameObject.Find("ResolutionMenu").transform.Find("FullScreen").GetComponent<TextMesh>().text);
		Assert.Equal("Full Screen [ON]", GameObject.Find("SettingsMenu").transform.Find("FullScreen").GetComponent<TextMesh>().text);
		Game.NoExceptions();
	}

	[Fact]
	public void ResolutionWrapsAroundBothEnds() {
		Start();
		Pick(4);
		Pick(1); // up: 1280x720
		Game.Hold("X"); // 1920x1080
		// Stepping up past 1920x1080 gives 640x480, and stepping down from 640x480 gives
		// 1920x1080.
		Game.Hold("X"); // past the last: the first
		Assert.Equal("640x480", Text("ResText"));
		Pick(1); // down from the first: the last
		Assert.Equal("1920x1080", Text("ResText"));
	}

	[Theory]
	[InlineData(320, 200, 640, 480)]
	[InlineData(1000, 300, 1000, 480)]
	public void ApplyKeepsAtLeast640x480(int w, int h, int expectW, int expectH) {
		Kami k = Start();
		k.wres = w;
		k.hres = h;
		Pick(4);
		Pick(4); // apply
		Assert.Equal(expectW, Screen.width);
		Assert.Equal(expectH, Screen.height);
		Assert.Equal(expectW, PlayerPrefs.GetInt("wres"));
	}

	[Fact]
	public void Job05_SoundDownLowersTheVolumeBy5AndSavesIt() {
		Start();
		Pick(2);
		Pick(8); // sound down
		// One step down takes the volume from 1 to 0.95. The readout and the saved "sfx" value
		// show the percent, 95.
		Assert.Equal(0.95f, AudioListener.volume, 3);
		Assert.Equal("95", Text("SoundReadout"));
		Assert.Equal(95, PlayerPrefs.GetInt("sfx"));
		Game.NoExceptions();
	}

	[Theory]
	[InlineData(100, 7, 100)] // up at the top
	[InlineData(0, 8, 0)] // down at the bottom
	[InlineData(3, 8, 0)]
	public void SoundVolumeStaysWithin0To100(int saved, int downs, int expect) {
		Game.Fresh();
		PlayerPrefs.SetInt("sfx", saved);
		DungeonScene.Build();
		Game.Frames(2);
		Pick(2);
		Pick(downs);
		Assert.Equal(expect.ToString(), Text("SoundReadout"));
		Assert.Equal(expect / 100f, AudioListener.volume, 3);
	}

	[Fact]
	public void Job06_ControllerSetupRebindsEachActionToTheNextKeyPressed() {
		Kami k = Start();
		Pick(3); // Controls
		Pick(1); // Player 1
		Assert.True(k.CConfig);
		// The nine keys are taken in order as Use1, Jump1, Next1, Previous1, Drop1, Up1, Down1,
		// Left1 and Right1, with a 30-frame wait before each.
		string[] keys = { "Q", "W", "E", "R", "T", "Y", "U", "I", "O" };
		foreach (string key in keys) {
			Game.Frames(30);
			Game.Hold(key);
		}
		Game.Frames(30);
		Assert.False(k.CConfig);
		Assert.Equal("- Player 1 Controller", Text("Player1Controller"));
		string[] actions = { "Use1", "Jump1", "Next1", "Previous1", "Drop1", "Up1", "Down1", "Left1", "Right1" };
		for (int i = 0; i < keys.Length; i++) {
			EngineHost.Press(keys[i]);
			Assert.True(cInput.GetButton(actions[i]), actions[i]);
			EngineHost.Release(keys[i]);
		}
		EngineHost.Press("X");
		Assert.True(cInput.GetButton("Use1")); // the first binding stays
		Game.NoExceptions();
	}

	[Fact]
	public void OtherKeysRebindIgnoresTheForbiddenEscape() {
		Kami k = Start();
		GameObject o = GameObject.Find("OtherKeys");
		EngineHost.PressMouse(0);
		Game.Frames(1);
		EngineHost.ReleaseMouse(0);
		o.SendMessage("OnMouseOver");
		Game.Frames(30);
		Game.Hold("F2"); // Screenshot
		Game.Frames(30);
		// Escape is refused: the prompt stays up and configuration goes on until P is taken as the
		// "esc" binding.
		Game.Hold("Escape");
		Assert.Equal("Press the Menu/Pause Button", o.GetComponent<TextMesh>().text);
		Assert.True(k.CConfig);
		Game.Hold("P");
		Game.Frames(30);
		Assert.False(k.CConfig);
		Assert.Equal("Set Other Keys", o.GetComponent<TextMesh>().text);
		EngineHost.Press("P");
		EngineHost.Press("F2");
		Assert.True(cInput.GetButton("esc"));
		Assert.True(cInput.GetButton("Screenshot"));
		Game.NoExceptions();
	}

	[Fact]
	public void Job23_ScreenshotKeySavesAPictureBesideTheWorkingFolder() {
		string root = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
		string cwd = Path.Combine(root, "run");
		Directory.CreateDirectory(cwd);
		string before = Directory.GetCurrentDirectory();
		try {
			Start();
			// The working directory belongs to the whole process, so the finally block restores it
			// even when the key press throws.
			Directory.SetCurrentDirectory(cwd);
			Game.Hold("F1");
		} finally {
			Directory.SetCurrentDirectory(before);
		}
		// The search runs from root, the parent of the working folder "run", and expects exactly
		// one file named LoDSS followed by digits and ".png".
		string[] shots = Directory.GetFiles(root, "LoDSS*.png");
		Assert.Single(shots);
		Assert.Matches(@"LoDSS\d+\.png$", shots[0]);
		Game.NoExceptions();
	}
}
