/*
 * Checks services around the runs: house tools, options, store purchases, rewarded video, ads and
 * social reports, the rate prompt and pause. Most tests start from a prefs file made by
 * TestGame.Saved with a given number of digs and coins. StandardPurchasingModule.TestPaysNext is
 * set before each purchase that should pay. Without it the store pays nothing.
 */
using System;
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests {
	/// <summary>Starts a run and digs R/L taps 0.6 s apart (the first tap starts the run).</summary>
	static string[] Dig(string moves) {
		// Here 'L' taps left and any other character taps right. For example, "RL" gives the four
		// start lines, then tap 600 600, wait 0.6, tap 100 600, wait 0.6.
		return new[] { "press startGame", "wait 1", "tap 100 600", "wait 1" }
			.Concat(moves.SelectMany(c => new[] { c == 'L' ? "tap 100 600" : "tap 600 600", "wait 0.6" })).ToArray();
	}

	// Takes treasure 0 and dies on the lava row (15) without a mask.
	const string toLava = "RLRLRLRLRLRLRLLLLL";

	[Fact]
	public void HouseToolsBoughtAndSelectedWorkInTheNextRun() {
		// The save starts with 98 digs and 130 coins. Buying the last item leaves 90.
		string prefs = TestGame.Saved(98, 130);
		using (TestGame g = new TestGame(prefs)) {
			g.Run("wait 1", "press showInHouseOptions", "wait 0.5", "press upgradeHouse", "press buyLastItem");
			Assert.Contains("totalCoins: 90\n", g.Look());
			g.Run("press maskLava");
			Assert.Contains("itemDescription: LEVEL 2 REQUIRED\nitemLocked: LOCKED\n", g.Look());
			Assert.Contains("no active button buyLastItem", g.Run("press buyLastItem"));
			// The pickaxe just bought passes the web of row 5; a run past level 2's 100 digs unlocks the mask.
			g.Run("press backFromHouseUpgrade", "wait 0.5", "press backFromInHouse", "wait 0.5");
			// Seven digs pass the net of row 5 with no Imprisoned line. This only works because
			// the pickaxe was bought.
			Assert.DoesNotContain("Imprisoned!", g.Run(Dig("RLRLRLL")));
			g.Run("wait 12", "press hideContinue", "wait 1", "press backToMain", "wait 1");
			// The 98 saved digs plus this run's digs give level 2.
			Assert.Contains("\nlevel: 2\n", g.Look());
			g.Run("press showInHouseOptions", "wait 0.5", "press upgradeHouse", "press maskLava");
			Assert.Contains("itemDescription: LAVA MASK\nitemPrice: BUY 90\n", g.Look());
			g.Run("press buyLastItem");
			// The run's coins raise the 90 to 91. The 90-coin mask then leaves 1, and the mask is
			// selected at once.
			Assert.Contains("totalCoins: 1\n", g.Look());
			Assert.Contains("itemSelected: SELECTED\n", g.Look());
			Assert.DoesNotContain("itemPrice", g.Look());
			// With 1 coin, the 60-coin helmet stays unbought and unselected.
			g.Run("press helmStone", "press buyLastItem");
			Assert.Contains("itemPrice: BUY 60\n", g.Look());
			Assert.DoesNotContain("itemSelected", g.Look());
			g.Quit();
			Assert.Contains("SELECTED_SPECIALS\t0|2\n", g.Prefs);
			Assert.Contains("MONEY\t1\n", g.Prefs);
		}
		using (TestGame g = new TestGame(prefs)) {
			// A second session on the same prefs uses both selected tools. The helmet clears a
			// cell, and the mask keeps the lava row from killing.
			string o = g.Run(Dig("RLRLRLRLRLRLRLRL"));
			Assert.DoesNotContain("Imprisoned!", o);
			Assert.Contains("Removing cell helmet", o);
			Assert.DoesNotContain("DEATH:", o);
		}
	}

	[Fact]
	public void OptionsSoundMusicAndLanguageStaySetAfterRestart() {
		string prefs = TestGame.NewPrefsFile();
		using (TestGame g = new TestGame(prefs)) {
			// nextLanguage switches the texts to Polish. prevLanguage goes back, and the final
			// nextLanguage leaves Polish set.
			g.Run("wait 1", "press skipIntro", "wait 1", "press showSettings", "press switchSfxOff", "press switchMusicOff", "press nextLanguage", "wait 0.1");
			Assert.Contains("optionsTitle: OPCJE\nlanguage: POLSKI\n", g.Look());
			g.Run("press prevLanguage", "wait 0.1");
			Assert.Contains("optionsTitle: OPTIONS\n", g.Look());
			g.Run("press nextLanguage", "press backFromOptions");
			Assert.DoesNotContain("optionsTitle", g.Look());
			Assert.Contains("totalCoins: 0\n", g.Look());
			g.Quit();
		}
		// The file is read after the session is disposed, so the sound flag must already have been
		// saved.
		Assert.Contains("SOUND_OFF\t1\n", System.IO.File.ReadAllText(prefs));
		using (TestGame g = new TestGame(prefs)) {
			// The second session starts with Polish texts and sound off.
			Assert.Contains("story: DAWNO TEMU", g.Run("wait 1", "look"));
			Assert.False(SoundEngine.getInstance().getSound());
			// The off switches are inactive because sound and music are already off.
			string o = g.Run("press skipIntro", "wait 1", "press showSettings", "press switchSfxOff", "press switchMusicOff", "press switchSfxOn", "press switchMusicOn");
			Assert.Contains("no active button switchSfxOff\n", o);
			Assert.Contains("no active button switchMusicOff\n", o);
			Assert.True(SoundEngine.getInstance().getSound());
			g.Quit();
			Assert.Contains("MUSIC_OFF\t0\n", g.Prefs);
		}
	}

	[Fact]
	public void PurchasesPayOnlyWhenTheStorePays() {
		using (TestGame g = new TestGame(TestGame.Saved(10))) {
			// Without TestPaysNext the big coin pack pays nothing.
			g.Run("wait 1", "press showSettings", "press addCoinsFromOptions", "press buyCOINS_BIG", "wait 1");
			Assert.Contains("totalCoins: 0\n", g.Look());
			StandardPurchasingModule.TestPaysNext = true;
			g.Run("press buyCOINS_MEDIUM", "wait 1", "press backFromMoreCoins", "wait 0.5");
			Assert.Contains("totalCoins: 1500\n", g.Look());
			StandardPurchasingModule.TestPaysNext = true;
			g.Run("press removeAds", "wait 0.5");
			Assert.Contains("no active button removeAds", g.Run("press removeAds"));
			g.Run("press openShop", "wait 1");
			// Five scrolls reach the page that shows buyAllCharacters.
			for (int i = 0; i < 5; i++) g.Run("press scrollRight", "wait 0.7");
			StandardPurchasingModule.TestPaysNext = true;
			g.Run("press buyAllCharacters", "wait 1", "press scrollLeft", "wait 0.7");
			// After all characters are bought, the single-character buy button is inactive.
			Assert.Contains("no active button buyCharacter", g.Run("press buyCharacter"));
			g.Quit();
			foreach (string v in new[] { "MONEY\t1500\n", "ADS_REMOVED\t1\n", "ALL_CHARACTERS\t1\n" })
				Assert.Contains(v, g.Prefs);
		}
	}

	[Fact]
	public void RewardedVideoAddsFiftyCoins() {
		using (TestGame g = new TestGame(TestGame.Saved(10))) {
			// Two videos give 100 coins, so each one adds 50.
			g.Run("wait 1", "press showSettings", "press addCoinsFromOptions", "press watchVideoForMoney", "press watchVideoForMoney", "press backFromMoreCoins");
			Assert.Contains("totalCoins: 100\n", g.Look());
			g.Quit();
			Assert.Contains("MONEY\t100\n", g.Prefs);
		}
	}

	[Fact]
	public void RunEndShowsAnInterstitialAndSubmitsScores() {
		using (TestGame g = new TestGame(TestGame.Saved(10))) {
			string o = g.Run("wait 1", "press openLeaderboards", "press openAchievements");
			Assert.Contains("Social: leaderboard UI\nSocial: achievements UI\n", o);
			// No score is reported while digging. Reports come only once the run ends through
			// hideContinue.
			Assert.DoesNotContain("to score", g.Run(Dig(toLava)));
			o = g.Run("wait 2", "press hideContinue", "wait 1");
			Assert.Contains("Ads: interstitial shown\n", o);
			Assert.Contains("Score 15 to score: True\n", o);
			Assert.Contains(" to total: True\n", o);
			Assert.Contains("Score 1 to level: True\n", o);
			// Opening the chest reports the treasure count and unlocks the first treasure
			// achievement.
			o = g.Run("press openChest", "wait 1");
			Assert.Contains("Score 1 to treasures: True\nAchievement treasure_1: True\n", o);
		}
	}

	[Fact]
	public void RatePromptComesOnceAllIncomeIsCollected() {
		// Two treasures are marked found and saved, which gives two incomes to collect.
		string prefs = TestGame.Saved(100, 0, v => { v.getTreasuresData()[0] = 1; v.getTreasuresData()[1] = 1; v.saveTreasures(); });
		using (TestGame g = new TestGame(prefs)) {
			// Collecting the first income does not prompt. The prompt comes only after the second.
			string o = g.Run("wait 1", "press showFirstIncome", "wait 1", "press getCoinFromTreasure", "wait 1");
			Assert.DoesNotContain("rate this app", o);
			o = g.Run("press showFirstIncome", "wait 1", "press getCoinFromTreasure", "wait 1");
			Assert.Contains("NativePopup: rate this app\n", o);
		}
	}

	[Fact]
	public void PauseResumeAndQuitARun() {
		using (TestGame g = new TestGame(TestGame.Saved(10))) {
			g.Run("press startGame", "wait 1", "tap 100 600", "wait 1", "tap 600 600", "wait 0.6", "press handlePause", "wait 2");
			string look = g.Look();
			Assert.StartsWith("screen: IN_GAME\n", look);
			Assert.Contains("pauseTitle: PAUSE\n", look);
			// Pausing sets Unity's timeScale to 0. Resuming sets it back to 1.
			Assert.Equal(0f, UnityEngine.Time.timeScale);
			g.Run("press resume", "wait 0.5");
			Assert.DoesNotContain("pauseTitle", g.Look());
			Assert.Equal(1f, UnityEngine.Time.timeScale);
			// Leaving from pause goes back to START and restores a timeScale of 1.
			g.Run("press handlePause", "press backFromPause", "wait 2");
			look = g.Look();
			Assert.StartsWith("screen: START\n", look);
			Assert.DoesNotContain("pauseTitle", look);
			Assert.Equal(1f, UnityEngine.Time.timeScale);
		}
	}
}
