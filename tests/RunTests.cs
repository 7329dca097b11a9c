/*
 * Drives whole runs on the host's level data and checks three things: the screen snapshot from
 * Look, the lines printed during each Run call, and the prefs file written on Quit. Run puts the
 * shared start-up script in front of the dig taps that Dig makes. Tests that reuse one prefs file
 * across two TestGame sessions check that the second session sees what the first one saved.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>Jobs J6-J11 on the host's level data: world 0 rows 1/7 gold, 3/9/22/34 battery, 5 net, 12 treasure 0,
/// 14 checkpoint 1, 15 death cells, 18 stones, 25 caves with enemies, 31 checkpoint 2; world 1 entry at row 37.</summary>
public class RunTests {
	// Digs from the start cell to the checkpoint of row 14 (two digs for the net of row 5, treasure 0 on row 12).
	const string ToCheckpoint = "RLRLRLLRLRLRLLRR";

	/// <summary>Skips the intro, starts a run and skips the how-to-play, then digs.</summary>
	static string[] Run(string moves) {
		// The last tap here dismisses the how-to-play screen, so the dig taps that follow are not
		// used up on it.
		List<string> l = new List<string> { "wait 1", "press skipIntro", "wait 2", "press startGame", "wait 2", "tap 600 600", "wait 0.5" };
		l.AddRange(Dig(moves));
		return l.ToArray();
	}

	/// <summary>Taps to dig (R right, L left), 0.2 s apart.</summary>
	static string[] Dig(string moves) {
		List<string> l = new List<string>();
		// Each character becomes two lines, and anything other than 'R' taps left. For example,
		// "RL" gives tap 600 600, wait 0.2, tap 100 600, wait 0.2.
		foreach (char c in moves) l.AddRange(new[] { c == 'R' ? "tap 600 600" : "tap 100 600", "wait 0.2" });
		return l.ToArray();
	}

	[Fact]
	public void CoinsAndBatteryClearLowBatteryWarning() {
		using (TestGame g = new TestGame()) {
			g.Run(Run("RL"));
			Assert.Contains("coinPopup: +1\n", g.Look());
			Assert.Contains("runCoins: 1\n", g.Look());
			// One more dig and then 8.1 s without digging must raise the low-battery warning. The
			// next dig must clear it, and 4 s later the run must still be on IN_GAME.
			g.Run("tap 600 600", "wait 8.1");
			Assert.Contains("warning: LOW BATTERY!\n", g.Look());
			g.Run("tap 100 600");
			Assert.DoesNotContain("warning:", g.Look());
			g.Run("wait 4");
			// Look puts the screen name on its first line, so only that line is compared.
			Assert.Equal("screen: IN_GAME", g.Look().Split('\n')[0]);
		}
	}

	[Fact]
	public void SpiderNetHoldsMinerUntilNextDig() {
		using (TestGame g = new TestGame()) {
			g.Run(Run("RLRLRL"));
			Assert.Contains("score: 5\n", g.Look());
			// The seventh dig lands in the net. It still scores (5 to 6), and the dig after it
			// moves on to 7.
			Assert.Contains("Imprisoned! ", g.Run("tap 100 600", "wait 0.2"));
			Assert.Contains("score: 6\n", g.Look());
			g.Run("tap 600 600", "wait 0.2");
			Assert.Contains("score: 7\n", g.Look());
		}
	}

	/// <summary>
	/// Each case digs to the checkpoint and then into a different hazard. L digs into the death
	/// cells, RLRLR reaches a stone, and ten rights reach an enemy cave.
	/// </summary>
	[Theory]
	[InlineData(ToCheckpoint + "L", "DEATH: ")]
	[InlineData(ToCheckpoint + "RLRLR", "Has collided player: KillCollider Stone")]
	[InlineData(ToCheckpoint + "RRRRRRRRRR", "STARTING ENEMY")]
	public void HazardKillsMiner(string moves, string cause) {
		using (TestGame g = new TestGame()) {
			string o = g.Run(Run(moves));
			o += g.Run("wait 1");
			Assert.Contains(cause, o);
			Assert.Contains("PLAYER KILLED", o);
			// The enemy case must kill without a collision or death-cell line, so that the kill
			// comes from the enemy alone.
			if (cause == "STARTING ENEMY") { Assert.DoesNotContain("Has collided", o); Assert.DoesNotContain("DEATH: ", o); }
			g.Run("wait 1.5");
			Assert.StartsWith("screen: END_GAME\n", g.Look());
		}
	}

	[Fact]
	public void CheckpointMessageOnceSavedOnMapThenNewWorld() {
		// The same prefs file feeds both sessions, so the second one starts from what the first
		// saved.
		string prefs = TestGame.NewPrefsFile();
		using (TestGame g = new TestGame(prefs)) {
			g.Run(Run(ToCheckpoint));
			Assert.Contains("warning: CHECKPOINT REACHED!\n", g.Look());
			// 23 more digs run from the checkpoint to the world 1 entry.
			Assert.Contains("Switch player world from 0", g.Run(Dig("RLRLRLRLRRLRLRLRLRLRLRL")));
			Assert.Contains("warning: NEW WORLD!\n", g.Look());
			g.Run("wait 12", "press hideContinue", "wait 1");
			g.Quit();
			Assert.Contains("CHECKPOINT\t0:1,2|1:0\n", g.Prefs);
		}
		using (TestGame g = new TestGame(prefs)) {
			g.Run("wait 1", "press startGame", "wait 1");
			string map = g.Look();
			Assert.StartsWith("screen: MAP\n", map);
			Assert.Contains("locationPrice1: 5\n", map);
			Assert.Contains("locationPrice2: 5\n", map);
			Assert.DoesNotContain("locationPrice3", map);
			// The 5 coins go in directly through the PlayerVals singleton so that location0_1 can
			// be bought.
			PlayerVals.instance.increaseTotalCoins(5);
			g.Run("press location0_1", "wait 4", "tap 600 600", "wait 0.5");
			Assert.Contains("Adding checkpoint! 0 2", g.Run(Dig("RLRLRLRLRLRLRLRLRL")));
			// The checkpoint was already saved in the first session, so reaching it again shows no
			// message.
			Assert.DoesNotContain("CHECKPOINT REACHED!", g.Look());
		}
	}

	[Fact]
	public void TreasureTrackedFoundAndSavedAsChest() {
		using (TestGame g = new TestGame()) {
			// Thirteen digs stop just above treasure 0. The fourteenth dig, on the next line,
			// takes it.
			g.Run(Run("RLRLRLLRLRLRL"));
			Assert.Contains("treasureSign: TREASURE BELOW\n", g.Look());
			Assert.Contains("Has new treasure: 0", g.Run("tap 100 600", "wait 0.2"));
			Assert.Contains("warning: NEW CHEST!\n", g.Look());
			// The chest message's timed hide leaves the checkpoint message that follows it up.
			g.Run("tap 600 600", "wait 0.2", "tap 600 600", "wait 1.8");
			Assert.Contains("warning: CHECKPOINT REACHED!\n", g.Look());
			g.Run("tap 100 600", "wait 2", "press hideContinue", "wait 1");
			Assert.Contains("chests: +1\n", g.Look());
			g.Quit();
			Assert.Contains("CHESTS\t0\n", g.Prefs);
		}
	}

	[Fact]
	public void DeathShowsEndScreenAndDeclineSaves() {
		using (TestGame g = new TestGame()) {
			g.Run(Run("RL"));
			// Twelve seconds with no dig end the run.
			Assert.Contains("PLAYER KILLED", g.Run("wait 12"));
			string end = g.Look();
			Assert.StartsWith("screen: END_GAME\n", end);
			foreach (string s in new[] { "score: 2\n", "best: BEST: 2\n", "runCoins: +1\n", "startLevel: LVL 1\n", "nextMeters: 36\n", "continueInfo: CONTINUE?\n" })
				Assert.Contains(s, end);
			// Declining the continue ends the run for good. The run's coin then moves into
			// totalCoins.
			Assert.Contains("BEst level: 1", g.Run("press hideContinue", "wait 1"));
			Assert.Contains("totalCoins: 1\n", g.Look());
			g.Quit();
			foreach (string s in new[] { "BEST_SCORE\t2\n", "MONEY\t1\n", "PROGRESS\t2\n" })
				Assert.Contains(s, g.Prefs);
		}
	}

	[Fact]
	public void ContinueReturnsMinerOnceThenSecondDeathSaves() {
		using (TestGame g = new TestGame()) {
			g.Run(Run(ToCheckpoint + "L"));
			g.Run("wait 2");
			// The continue resumes at the score of 16 reached before dying.
			Assert.Contains("On video watched: CONTINUE", g.Run("press performContinue", "wait 1"));
			string back = g.Look();
			Assert.StartsWith("screen: IN_GAME\n", back);
			Assert.Contains("score: 16\n", back);
			g.Run("tap 600 600", "wait 0.2");
			Assert.Contains("score: 17\n", g.Look());
			g.Run("wait 12");
			string end = g.Look();
			Assert.StartsWith("screen: END_GAME\n", end);
			// A second death gives no second continue offer.
			Assert.DoesNotContain("CONTINUE?", end);
			g.Quit();
			Assert.Contains("PROGRESS\t17\n", g.Prefs);
		}
	}

	[Fact]
	public void ContinueCountdownEndsRunAndSaves() {
		using (TestGame g = new TestGame()) {
			g.Run(Run(ToCheckpoint + "L"));
			// The offer appears within 2 s. Nothing is saved after 4 more seconds, but it is saved
			// by 2 s after that.
			Assert.Contains("Showinf cont", g.Run("wait 2"));
			Assert.DoesNotContain("BEst level", g.Run("wait 4"));
			Assert.Contains("BEst level: 1", g.Run("wait 2"));
			g.Quit();
			Assert.Contains("MONEY\t2\n", g.Prefs);
		}
	}
}
