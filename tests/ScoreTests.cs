// Jobs 20 (local high scores) and 21 (online high scores) and their ranking windows.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

public class ScoreTests {
	// The party goes down to floor 1 (they left the tavern), players 1 and 2 gain 30 and 50 gold, and all but Player 2 die.
	static PlayerMovement2[] RunAndDie(Kami k) {
		PlayerMovement2[] pm = { Game.Find<PlayerMovement2>("Player1"), Game.Find<PlayerMovement2>("Player2") };
		Game.Hold("RightArrow", 60);
		Game.Frames(30);
		Assert.Equal(1, k.Floor);
		pm[0].SendMessage("GetGold", 30);
		pm[1].SendMessage("GetGold", 50);
		foreach (string n in new[] { "Player1", "Player3", "Player4" }) GameObject.Find(n).SendMessage("Hit", 100);
		return pm;
	}

	static LocalScoreBoard Local(Kami k) { return k.thecamotron.Scoreboard.GetComponent<LocalScoreBoard>(); }

	// Runs frames until the online board has shown a page (its download is done).
	static ScoreBoard Online(Kami k) {
		ScoreBoard sb = Local(k).OnlineScore.GetComponent<ScoreBoard>();
		for (int i = 0; i < 1000 && (sb.title.text != "Online HighScore!" || sb.rank.text == ""); i++) {
			Game.Frames(1);
			Thread.Sleep(5);
		}
		return sb;
	}

	// Game time in half-second frames (nobody is left to move).
	static void Seconds(float s) {
		for (float t = 0; t < s; t += 0.5f) EngineHost.Frame(0.5f);
	}

	static string Lines(params string[] rows) { return string.Join(" \n", rows) + " \n"; }

	[Fact]
	public void Job20_WhenEveryoneIsGoneTheLocalBoardRanksTheRunsByGold() {
		Kami k = Game.Playing();
		GameObject board = k.thecamotron.Scoreboard;
		PlayerMovement2[] pm = RunAndDie(k);
		Seconds(3);
		Assert.False(board.activeSelf); // Player 2 is still about
		pm[1].SendMessage("Hit", 100);
		Game.Frames(95);
		Assert.False(board.activeSelf);
		Game.Frames(10); // two seconds after the last death
		Assert.True(board.activeSelf);
		LocalScoreBoard lb = Local(k);
		Assert.Equal(4, File.ReadAllText(lb.path).Split('(').Length - 1);
		Assert.Equal("Local HighScore!", lb.title.text);
		Assert.Equal(Lines("1", "2", "3", "4"), lb.rank.text);
		Assert.StartsWith(Lines("[ff0000]Player 2[-]", "Player 1"), lb.names.text);
		Assert.Equal(Lines("50g", "30g", "0g", "0g"), lb.gold.text);
		Assert.Equal(Lines("Level 1", "Level 1", "Level 1", "Level 1"), lb.level.text);
		Seconds(3);
		Game.Hold("X");
		Assert.StartsWith(Lines("Player 2", "[ff0000]Player 1[-]"), lb.names.text);
		Game.Hold("X");
		Game.Hold("X");
		Game.Hold("X"); // one page for each player
		Assert.False(board.activeSelf);
		Assert.True(lb.OnlineScore.activeSelf);
		Game.NoExceptions();
	}

	[Fact]
	public void Job21_TheOnlineBoardUploadsEachRunAndShowsTheDownloadedRanking() {
		using (ScoreServer server = new ScoreServer(ScoreServer.FreePort())) {
			Kami k = Game.Playing(server.BaseUrl);
			PlayerMovement2[] pm = RunAndDie(k);
			pm[1].SendMessage("Hit", 100);
			Seconds(5.5f);
			for (int i = 0; i < 4; i++) Game.Hold("X"); // the local board's pages
			ScoreBoard sb = Online(k);
			Assert.Equal(Lines("1", "2", "3", "4"), sb.rank.text);
			Assert.StartsWith(Lines("[ff0000]Player 2[-]", "Player 1"), sb.names.text);
			Assert.Equal(Lines("50g", "30g", "0g", "0g"), sb.gold.text);
			Assert.StartsWith(Lines("...Did Nothing", "...Did Nothing"), sb.whathappen.text);
			Seconds(3);
			Game.Hold("X");
			Assert.StartsWith(Lines("Player 2", "[ff0000]Player 1[-]"), sb.names.text);
			Game.Hold("X");
			Game.Hold("X");
			Game.Hold("X"); // the last page: the Dungeon scene reloads, back at the menu
			Game.Frames(2);
			Assert.NotSame(k, Kami.Inst);
			Assert.Equal(Kami.Inst.thecamotron.vMenu, Kami.Inst.thecamotron.Target);
			Game.NoExceptions();
		}
	}

	// A name holding the record separators is kept as one run on both boards.
	[Fact]
	public void ANameHoldingTheSeparatorsIsKeptAsOneRun() {
		using (ScoreServer server = new ScoreServer(ScoreServer.FreePort())) {
			Kami k = Game.Playing(server.BaseUrl);
			PlayerPrefs.SetString("plrname1", "Ann (the|Bold)");
			GameObject.Find("Player1").SendMessage("SetName"); // as NameSet does on submit
			PlayerMovement2[] pm = RunAndDie(k);
			pm[1].SendMessage("Hit", 100);
			Seconds(5.5f);
			LocalScoreBoard lb = Local(k);
			Assert.Equal(Lines("1", "2", "3", "4"), lb.rank.text);
			Assert.StartsWith(Lines("[ff0000]Player 2[-]", "Ann  the Bold)"), lb.names.text);
			for (int i = 0; i < 4; i++) Game.Hold("X");
			ScoreBoard sb = Online(k);
			Assert.Equal(Lines("1", "2", "3", "4"), sb.rank.text);
			Assert.StartsWith(Lines("[ff0000]Player 2[-]", "Ann  the Bold)"), sb.names.text);
			Game.NoExceptions();
		}
	}

	// No run was ever kept (a fresh data folder): the local board has nothing to show and hands on at once.
	[Fact]
	public void WithNoRunKeptTheLocalBoardHandsOnAtOnce() {
		Kami k = Game.Playing("http://127.0.0.1:" + ScoreServer.FreePort() + "/LoD/score/");
		k.thecamotron.Scoreboard.SetActive(true);
		Game.Frames(1);
		Assert.False(k.thecamotron.Scoreboard.activeSelf);
		Assert.True(Local(k).OnlineScore.activeSelf);
		Game.NoExceptions();
	}

	// 40 earlier runs with 10..400 gold, then Player 1's run (Player 2 never left the tavern):
	// the board shows ranks first..last around Player 1, whose own row alone is uncoloured.
	static void ShowsWindow(bool online, int gold, int first, int last) {
		using (ScoreServer server = new ScoreServer(ScoreServer.FreePort())) {
			Kami k = Game.Playing(server.BaseUrl);
			using (HttpClient http = new HttpClient())
				for (int i = 1; i <= 40; i++) {
					string run = "u" + i + "|Run" + i + "|Slime|3|" + 10 * i;
					if (online) http.GetStringAsync(server.BaseUrl + "alphascore.php?id=u" + i + "&name=Run" + i + "&whathappen=Slime&level=3&gold=" + 10 * i).Wait();
					else File.AppendAllText(Path.Combine(EngineHost.DataPath, "localscore.txt"), run + "(");
				}
			PlayerMovement2 p1 = Game.Find<PlayerMovement2>("Player1");
			p1.LeftTavern = true;
			p1.lastgold = gold;
			int own = 1 + 40 - gold / 10;
			LocalScoreBoard lb = Local(k); // the two boards share their labels
			if (online) { lb.OnlineScore.SetActive(true); Online(k); }
			else { k.thecamotron.Scoreboard.SetActive(true); Game.Frames(1); }
			string[] ranks = lb.rank.text.Split(" \n", StringSplitOptions.RemoveEmptyEntries);
			string[] rows = lb.names.text.Split(" \n", StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal(last - first + 1, ranks.Length);
			for (int r = first; r <= last; r++) {
				Assert.Equal(r.ToString(), ranks[r - first]);
				Assert.Equal(r == own, rows[r - first] == "Player 1");
				if (r != own) Assert.StartsWith("[ff0000]Run", rows[r - first]);
			}
			Game.NoExceptions();
		}
	}

	[Theory]
	[InlineData(405, 1, 25)]  // rank 1: the top 25
	[InlineData(205, 8, 33)]  // rank 21: 13 above, 12 below
	[InlineData(5, 16, 41)]   // rank 41, the last: the last 26
	public void LocalBoardShowsTheWindowAroundThePlayer(int gold, int first, int last) {
		ShowsWindow(false, gold, first, last);
	}

	[Theory]
	[InlineData(405, 1, 25)]
	[InlineData(205, 8, 33)]
	[InlineData(5, 28, 41)]   // rank 41: 28..53, of which 41 exist
	public void OnlineBoardShowsTheWindowAroundThePlayer(int gold, int first, int last) {
		ShowsWindow(true, gold, first, last);
	}

	// No server answers: nothing is ranked, the player is shown alone as "????.".
	[Fact]
	public void OnlineBoardWithoutAServerShowsThePlayerUnranked() {
		Kami k = Game.Playing("http://127.0.0.1:" + ScoreServer.FreePort() + "/LoD/score/");
		PlayerMovement2 p1 = Game.Find<PlayerMovement2>("Player1");
		p1.LeftTavern = true;
		p1.lastgold = 70;
		p1.DiedOnLvl = 4;
		Local(k).OnlineScore.SetActive(true);
		ScoreBoard sb = Online(k);
		Assert.Equal("????. \n", sb.rank.text);
		Assert.Equal(Lines("Player 1"), sb.names.text);
		Assert.Equal(Lines("Level 4"), sb.level.text);
		Assert.Equal(Lines("70g"), sb.gold.text);
		Game.NoExceptions();
	}
}
