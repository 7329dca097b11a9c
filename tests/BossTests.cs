/*
 * Plays the boss encounter reached from location1_1 through scripted TestGame sessions. BossPrefs
 * saves a player through the game's own PlayerVals calls. Each test feeds Run input commands, then
 * checks the log Run returns, the screen text from Look and, after Quit, the saved Prefs. The TV
 * test instead starts with no prefs on a 1280 by 720 screen and steers with keys, a drag and an
 * axis.
 */
using UnityEngine;
using Xunit;

public class BossTests {
	/// <summary>Prefs of a player who reached checkpoint 1 of the last world (and maybe finished the game),
	/// saved by the game's own methods.</summary>
	static string BossPrefs(bool finished) {
		// The second argument is the coin count, so both boss tests start with 100 coins.
		return TestGame.Saved(60, 100, pv => {
			pv.handleCheckpointConsumed(0, 1);
			pv.handleCheckpointConsumed(1, 1);
			pv.saveUnlockedCheckpoints();
			if (finished) pv.setGameFinished();
		});
	}

	static string[] Taps(int pairs, string wait) {
		string[] l = new string[pairs * 4];
		// Each pair is four commands: a left tap at x 100, the wait, a right tap at x 600, the
		// wait again. For example, Taps(2, "0.25") gives eight commands: two taps on each side, a
		// quarter second apart.
		for (int i = 0; i < l.Length; i += 4) { l[i] = "tap 100 640"; l[i + 1] = l[i + 3] = "wait " + wait; l[i + 2] = "tap 600 640"; }
		return l;
	}

	[Fact]
	public void BossFightThenEndOfGame() {
		using (TestGame g = new TestGame(BossPrefs(false))) {
			g.Run("wait 0.5", "press startGame", "wait 0.5", "press location1_1", "wait 3.3");
			// Run returns only the log written during its own commands. The logs of the digging
			// and of the following wait are therefore joined before looking for the boss's
			// placement.
			string o = g.Run(Taps(2, "0.25")) + g.Run("wait 1.3");
			Assert.Contains("Placing boss", o);
			Assert.Contains("YOU WILL NEVER GET HER BACK!", g.Look());
			// The first tap after the boss's line skips its scene.
			o = g.Run("tap 100 640", "wait 0.3");
			Assert.Contains("skipping scene", o);
			o = g.Run(Taps(10, "0.25"));
			Assert.Contains("DESTROING", o);
			Assert.Contains("HIT POINTS: 0.2", o);
			Assert.Contains("warning: BOSS DEFEATED!", g.Look());
			// Fourteen seconds let the defeat play out up to the chest, and checkpoint 2 is set on
			// the way.
			o = g.Run("wait 14");
			Assert.Contains("Deactivating TOP SCENE", o);
			Assert.Contains("Setting checkpoint:2", o);
			Assert.Contains("Boss scene started", o);
			Assert.Contains("chestCoins0: 500", g.Look());
			g.Run("press backFromChest", "wait 0.5");
			Assert.StartsWith("screen: OUTRO\n", g.Look());
			g.Run("wait 7");
			Assert.StartsWith("screen: START\n", g.Look());
			Assert.Contains("treasureName: TREASURE 14\n", g.Look());
			g.Quit();
			Assert.Contains("GAME_FINISHED\t1", g.Prefs);
			Assert.Contains("MONEY\t1595", g.Prefs);
		}
	}

	[Fact]
	public void AfterTheEndLiftIsFreeAndBossLetsPass() {
		using (TestGame g = new TestGame(BossPrefs(true))) {
			g.Run("wait 0.5", "press startGame", "wait 0.5");
			Assert.DoesNotContain("locationPrice", g.Look());
			g.Run("press location1_1", "wait 3.3");
			g.Run(Taps(2, "0.25"));
			g.Run("wait 1.3");
			Assert.Contains("YOU AGAIN? FINE, PASS.", g.Look());
			string o = g.Run("tap 100 640", "wait 0.3");
			Assert.DoesNotContain("USE THE DYNAMITE!", g.Look());
			o += g.Run(Taps(3, "0.3"));
			Assert.DoesNotContain("DESTROING", o);
			Assert.Contains("score: 5", g.Look());
			g.Quit();
			// Nothing was earned or spent on this run, so money is still the 100 that BossPrefs
			// saved.
			Assert.Contains("MONEY\t100", g.Prefs);
		}
	}

	[Fact]
	public void TvFocusPressBackAndQuit() {
		using (TestGame g = new TestGame(null, 1280, 720)) {
			g.Run("wait 0.5", "key Space", "wait 0.5");
			Assert.StartsWith("screen: START\n", g.Look());
			string o = g.Run("key RightArrow", "drag 900 360 300 360", "key RightArrow", "key Space", "wait 0.5");
			Assert.Contains("Game screen focus", o);
			Assert.StartsWith("screen: SHOP\n", g.Look());
			Assert.Contains("Handling cancel", g.Run("key Escape", "wait 0.5"));
			Assert.StartsWith("screen: START\n", g.Look());
			Assert.Contains("CaptureScreenshot: Screenshot0.png", g.Run("key S"));
			// The remote's Menu closes the options overlay; Jump digs on the touch surface's side.
			g.Run("press showSettings", "wait 0.5", "key JoystickButton1", "wait 0.5");
			Assert.DoesNotContain("optionsTitle", g.Look());
			Assert.False(g.Session.Ended);
			g.Run("press startGame", "wait 1", "key Space", "wait 0.5", "key Space", "wait 0.5");
			// The player's transform is taken now so that its x can be compared after moving.
			Transform miner = GameEngine.instance.getCurrentEnvironment().getCurrentPlayer().transform;
			float x = miner.position.x;
			// An axis of -1 steers left. With the next Space the score reaches 2, no pause screen
			// opens and the miner ends left of where it stood.
			g.Run("axis -1", "key Space", "wait 0.5");
			Assert.Contains("score: 2\n", g.Look());
			Assert.DoesNotContain("pauseTitle", g.Look());
			Assert.True(miner.position.x < x);
		}
	}
}
