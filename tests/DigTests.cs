/*
 * Plays whole dig runs through TestGame. A session starts either with no prefs or with the ones
 * Saved writes. Run feeds it waits, presses, taps, drags and keys. Each test then checks the
 * returned log, the screen text from Look (one "name: value" line per field) and the saved Prefs.
 * Tap turns a path letter into a tap on the left or right side, so a string such as "RLRL" scripts
 * a dig route cell by cell.
 */
using System;
using Xunit;

/// <summary>Jobs J1-J5 and J12: intro, park menu, starting a run, how-to-play, digging, and back again.</summary>
public class DigTests {
	/// <summary>A returning player's prefs (past the intro; best 60, so no how-to-play), saved by the game.</summary>
	static string Saved(Action<PlayerVals> more = null) {
		// The caller's extra saving runs after setBestScore, inside the same first session.
		return TestGame.Saved(30, 0, pv => { pv.setBestScore(60); if (more != null) more(pv); });
	}

	/// <summary>
	/// Any letter other than 'L' taps the right side.
	/// </summary>
	static string Tap(char c) { return c == 'L' ? "tap 100 600" : "tap 600 600"; }

	[Fact]
	public void IntroCardsPlayThenStartAndSkipGoesStraightThere() {
		using (TestGame g = new TestGame()) {
			g.Run("wait 3");
			Assert.Contains("\nstory: A MOLE KING STOLE HER AWAY\n", g.Look());
			g.Run("wait 6");
			Assert.StartsWith("screen: START\n", g.Look());
		}
		using (TestGame g = new TestGame()) {
			g.Run("wait 0.5", "press skipIntro", "wait 0.1");
			Assert.StartsWith("screen: START\n", g.Look());
			Assert.Contains("\nlevel: 1\n", g.Look());
		}
	}

	[Fact]
	public void ParkArrowsDragAndIncomeSignsShowBuildingInfo() {
		// Buildings: treasure 1 at x -3, the house at 0, treasure 0 at 3 (3 copies), treasure 2 at 6; 120 digs.
		string prefs = Saved(pv => {
			pv.increaseTotalDigs(90);
			// There are three distinct ids, so the park has three buildings besides the house.
			foreach (int id in new[] { 0, 0, 0, 1, 2 }) pv.increaseTreasuresNumber(id);
			pv.saveTreasures();
		});
		using (TestGame g = new TestGame(prefs)) {
			g.Run("wait 1");
			Assert.Contains("Has level and progress: 2 0.1 ", g.Output);
			Assert.Contains("\nlevel: 2\n", g.Look());
			Assert.Contains("\ndailyIncome: 20\n", g.Look());
			Assert.Equal(3, GameEngine.instance.park.getUnlockedBuildings());
			// From the house at x 0, scrollRight focuses treasure 0 at x 3.
			g.Run("press scrollRight", "wait 1");
			string look = g.Look();
			foreach (string s in new[] { "bagCoins: 10", "toLevelProgress: 3/10", "treasureName: TREASURE 0", "treasureLevel: LEVEL 2", "incomeValue: 10", "incomeTime: /1 MIN" })
				Assert.Contains("\n" + s + "\n", look);
			// Dragging leftward moves the view on to the rightmost building, treasure 2 at x 6.
			// There scrollRight has no active button.
			g.Run("drag 500 640 200 640", "wait 1");
			Assert.Contains("\ntreasureName: TREASURE 2\n", g.Look());
			Assert.Contains("\ntoLevelProgress: 1/3\n", g.Look());
			Assert.Contains("press: no active button scrollRight", g.Run("press scrollRight"));
			// showLeftIncome brings focus back one building, to treasure 0.
			g.Run("press showLeftIncome", "wait 1");
			Assert.Contains("\ntreasureName: TREASURE 0\n", g.Look());
		}
	}

	[Fact]
	public void StartShowsTapPanelAndFirstTapDigs() {
		using (TestGame g = new TestGame(Saved())) {
			string o = g.Run("wait 1", "press startGame", "wait 0.5");
			Assert.Contains("starting game", o);
			Assert.Contains("SHOWING IN GAME SCREEN", o);
			Assert.StartsWith("screen: IN_GAME\n", g.Look());
			Assert.Contains("\ntapInfo: TAP LEFT OR RIGHT TO DIG\n", g.Look());
			// One left tap digs one cell and removes the tap hint.
			g.Run("tap 100 600", "wait 0.3");
			Assert.Contains("\nscore: 1\n", g.Look());
			Assert.DoesNotContain("tapInfo", g.Look());
		}
	}

	[Fact]
	public void HowToPlayEndsOnTapAfterSkipTimeOrAfterItsTime() {
		// With no prefs there is no best score, so the how-to-play panel shows on start.
		string[] start = { "wait 0.5", "press skipIntro", "wait 1.5", "press startGame" };
		using (TestGame g = new TestGame()) {
			g.Run(start);
			// A tap 0.3 s in does not yet close the panel. A tap after a further 0.5 s does, and
			// that tap digs nothing, since the score stays 0.
			g.Run("wait 0.3", "tap 100 600");
			Assert.Contains("\nhowToPlay: TAP LEFT OR RIGHT SIDE TO DIG\n", g.Look());
			g.Run("wait 0.5", "tap 100 600");
			Assert.DoesNotContain("howToPlay", g.Look());
			Assert.Contains("\ntapInfo: TAP LEFT OR RIGHT TO DIG\n", g.Look());
			Assert.Contains("\nscore: 0\n", g.Look());
		}
		using (TestGame g = new TestGame()) {
			g.Run(start);
			// Left untouched, the panel closes by itself between 4.9 and 5.1 s.
			g.Run("wait 4.9");
			Assert.Contains("\nhowToPlay:", g.Look());
			g.Run("wait 0.2");
			Assert.DoesNotContain("howToPlay", g.Look());
			Assert.Contains("\ntapInfo:", g.Look());
		}
	}

	[Fact]
	public void DigScoresFallsRenewsRowsAndDiesWhenEnergyRunsOut() {
		using (TestGame g = new TestGame(Saved())) {
			g.Run("wait 1", "press startGame", "wait 0.5");
			// The path has 26 letters, and each of the first five taps digs one cell.
			const string path = "RLRLRLLRLRLRLLRRRLRRLRRRRR";
			for (int i = 0; i < path.Length; i++) {
				g.Run(Tap(path[i]), "wait 0.25");
				if (i == 4) Assert.Contains("\nscore: 5\n", g.Look());
			}
			// 26 taps, one spent tearing the web of row 5: 25 cells dug, and the fall into the cave scores 2 more.
			string look = g.Look();
			Assert.Contains("\nscore: 27\n", look);
			Assert.DoesNotContain("checkpointRow: 14\n", look);
			Assert.Contains("checkpointRow: 37\n", look);
			// Ten seconds without a tap run the energy out.
			Assert.Contains("PLAYER KILLED", g.Run("wait 10"));
		}
	}

	[Fact]
	public void PlayAgainThenEscapeLeavesEndAndMapAndQuitsFromStart() {
		using (TestGame g = new TestGame(Saved())) {
			g.Run("wait 1", "press startGame", "wait 0.5", "tap 100 600");
			Assert.Contains("PLAYER KILLED", g.Run("wait 10.2"));
			// After 1.6 s the continue offer is dismissed, which leads to the end screen.
			g.Run("wait 1.6", "press hideContinue", "wait 0.5");
			Assert.StartsWith("screen: END_GAME\n", g.Look());
			Assert.Contains("PROGRESS\t31\n", g.Prefs);
			g.Run("press restartGame", "wait 1");
			Assert.StartsWith("screen: IN_GAME\n", g.Look());
			Assert.Contains("\nscore: 0\n", g.Look());
			// To the death cells of row 15 (the net of row 5 takes two taps).
			string o = "";
			// This route matches the first 16 letters of the long path above. It turns left on the
			// 17th, where that path went right.
			foreach (char c in "RLRLRLLRLRLRLLRRL") o += g.Run(Tap(c), "wait 0.2");
			Assert.Contains("DEATH: ", o);
			g.Run("wait 1.6", "press hideContinue", "wait 0.5");
			Assert.StartsWith("screen: END_GAME\n", g.Look());
			// Escape steps back one screen at a time: from the end screen to start, from the map
			// to start, and from start it ends the session.
			g.Run("key Escape", "wait 1");
			Assert.StartsWith("screen: START\n", g.Look());
			g.Run("press openOutfit", "wait 0.5");
			Assert.StartsWith("screen: MAP\n", g.Look());
			g.Run("key Escape", "wait 0.5");
			Assert.StartsWith("screen: START\n", g.Look());
			g.Run("key Escape");
			Assert.True(g.Session.Ended);
		}
	}
}
