// Jobs 2 (menu) and 18 (camera).
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuCameraTests {
	[Fact]
	public void Job02_MenuKeysPlayEscBringsTheMenuBackSettingsAndExit() {
		Kami k = Game.Dungeon();
		CamOTron cot = k.thecamotron;
		MenuControl menu = Game.Find<MenuControl>("Menu");
		Assert.True(k.Paused);
		Assert.Equal(cot.vMenu, cot.Target);
		Game.Hold("DownArrow");
		Game.Hold("DownArrow");
		Game.Hold("UpArrow");
		Assert.Equal(0, menu.index);
		Assert.Equal(Color.white, menu.main[0].GetComponent<Renderer>().material.color);
		Assert.Equal(Color.gray, menu.main[1].GetComponent<Renderer>().material.color);

		Game.Hold("X"); // Play before a run: the tavern
		Assert.False(k.Paused);
		Assert.Equal(cot.vTavern, cot.Target);
		Assert.Empty(cot.Players);
		Game.Hold("DownArrow");
		Game.Hold("RightArrow", 60); // down the stairs: the run is under way
		Game.Frames(30);

		Game.Hold("Escape");
		Assert.True(k.Paused);
		Assert.Empty(cot.Players);
		Assert.Equal(cot.vMenu, cot.Target);
		Assert.Equal(-1, menu.index);
		Game.Hold("DownArrow");
		Game.Hold("X"); // Play again resumes: the camera follows the players
		Assert.False(k.Paused);
		Assert.Equal(4, cot.Players.Length);

		Game.Hold("Escape");

		Game.Hold("DownArrow");
		Game.Hold("DownArrow");
		Game.Hold("X"); // Settings
		Assert.Equal(cot.vSettings, cot.Target);
		Assert.Equal(1, menu.menuindex);
		Game.Hold("UpArrow"); // wraps to the last entry, Back
		Game.Hold("X");
		Assert.Equal(cot.vMenu, cot.Target);
		Assert.Equal(0, menu.menuindex);

		// Exit, by the mouse, closes the program: Kami's OnApplicationQuit, the settings saved.
		k.wres = 800; // as Resolution's Apply leaves them
		k.SaveRes();
		EngineHost.Point(menu.main[5]);
		Game.Frames(1);
		Assert.Equal(Color.white, menu.main[5].renderer.material.color);
		Assert.False(EngineHost.QuitRequested);
		EngineHost.PressMouse(0);
		Game.Frames(1);
		Assert.True(EngineHost.QuitRequested);
		Assert.Null(Kami.Inst);
		Assert.Contains("wres\t800", File.ReadAllText(Path.Combine(EngineHost.DataPath, "playerprefs.txt")));
		Game.NoExceptions();
	}

	// Reset fades and reloads.
	[Fact]
	public void ResetFadesAndReloadsTheScene() {
		Kami k = Game.Dungeon();
		CamOTron cot = k.thecamotron;
		for (int i = 0; i < 5; i++) Game.Hold("DownArrow");
		Game.Hold("X"); // Reset: the black drop fades up over FadeWait (0.5 s), then the scene is built anew
		Game.Frames(12);
		Assert.InRange(cot.BlackDrop.alpha, 0.4f, 0.6f);
		Assert.False(k == null);
		Game.Frames(18);
		Assert.True(k == null);
		Assert.True(Kami.Inst.Paused);
		Assert.InRange(Kami.Inst.thecamotron.BlackDrop.alpha, 0.5f, 1f); // the new scene fades in from black
		Game.Frames(25);
		Assert.Equal(0, Kami.Inst.thecamotron.BlackDrop.alpha);
		Game.NoExceptions();
	}

	[Fact]
	public void Job18_CameraCentresOnThePlayersZoomsToTheirSpreadAndSnapsToTheGrid() {
		Kami k = Here.FloorOne();
		k.roundy = 1000; // at the default 10 the easing stalls ~2.5 short (steps under 0.05 round away)
		CamOTron cot = k.thecamotron;
		Transform p1 = GameObject.Find("Player1").transform, p2 = GameObject.Find("Player2").transform;
		p1.position = new Vector3(-57.5f, 0.5f, 0);
		p2.position = new Vector3(-42.5f, 0.5f, 0);
		GameObject.Find("Player3").transform.position = GameObject.Find("Player4").transform.position = new Vector3(-50, 0.5f, 0);
		for (int i = 0; i < 100; i++) EngineHost.Frame(0.1f);
		Vector3 want = (p1.position + p2.position) * 0.5f + new Vector3(cot.x, cot.y, cot.z);
		Vector3 at = cot.transform.position;
		Assert.True(Vector3.Distance(want, at) < 0.11f, "want " + want + ", got " + at);
		foreach (float c in new[] { at.x, at.y, at.z }) Assert.True(Math.Abs(c * 1000 - Math.Round(c * 1000)) < 0.01, c + " is off the grid");
		float spread = (Vector3.Distance(p1.position, p2.position) + 1) * 0.5f;
		Assert.InRange(cot.cam.fieldOfView, spread - 0.05f, spread + 0.05f);
		Game.NoExceptions();
	}
}
