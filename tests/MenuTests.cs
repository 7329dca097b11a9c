/*
 * Checks the menus around a run: the map with its location prices, chests, the park's income bags,
 * the hero shop and the treasure book. Each test builds prefs through a first session with Saved,
 * optionally adding checkpoints (Checkpoint1) or treasure copies (Owned). It then starts a
 * TestGame on those prefs, drives it with Run, and reads Look, the log and, after Quit, Prefs. One
 * shop test calls the shop screen directly instead.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>A returning player's prefs, written through a first session with the game's own saving.</summary>
	static string Saved(int coins, Action<PlayerVals> more = null) { return TestGame.Saved(30, coins, more); }

	/// <summary>
	/// Marks checkpoint 1 of the first world consumed and saves it, so the map then offers
	/// location0_1.
	/// </summary>
	static void Checkpoint1(PlayerVals p) { p.handleCheckpointConsumed(0, 1); p.saveUnlockedCheckpoints(); }

	static void Owned(PlayerVals p, int id, int copies) {
		for (int i = 0; i < copies; i++) p.increaseTreasuresNumber(id);
		p.saveTreasures();
	}

	[Fact]
	public void MapStartsAnUnlockedLocationForItsPrice() {
		// Three coins against a price of 5, so the location can't be bought.
		using (TestGame g = new TestGame(Saved(3, Checkpoint1))) {
			g.Run("wait 1", "press startGame", "wait 1");
			Assert.StartsWith("screen: MAP\n", g.Look());
			Assert.Contains("locationPrice1: 5\n", g.Look());
			Assert.DoesNotContain("locationPrice0", g.Look());
			Assert.DoesNotContain("Start level", g.Run("press location1_0", "wait 0.5"));
			g.Run("press location0_1", "wait 0.5");
			// Without enough coins, the press opens the more-coins offer instead.
			Assert.Contains("priceCOINS_SMALL", g.Look());
			g.Run("press backFromMoreCoins", "press backFromMap", "wait 0.5");
			Assert.StartsWith("screen: START\n", g.Look());
			g.Run("press startGame", "wait 0.5", "key Escape", "wait 0.5");
			Assert.StartsWith("screen: START\n", g.Look());
			// The top of the first world stays open and free.
			Assert.Contains("Start level: 0 0", g.Run("press startGame", "wait 0.5", "press location0_0", "wait 0.5"));
			g.Quit();
			Assert.Contains("MONEY\t3\n", g.Prefs);
		}
		// With 8 coins the price of 5 is paid, leaving 3.
		using (TestGame g = new TestGame(Saved(8, Checkpoint1))) {
			string o = g.Run("wait 1", "press startGame", "wait 1", "press location0_1", "wait 3.5");
			Assert.Contains("Start level: 0 1", o);
			Assert.Contains("Start cut scene", o);
			Assert.StartsWith("screen: IN_GAME\n", g.Look());
			g.Quit();
			Assert.Contains("MONEY\t3\n", g.Prefs);
		}
	}

	[Fact]
	public void ChestsAddCoinsAndPartsAndLevelUpBuildings() {
		// Nine copies of treasure 5, plus four chests: one with a part of treasure 5 and three
		// with parts of treasure 0.
		using (TestGame g = new TestGame(Saved(0, p => { Owned(p, 5, 9); p.addNewChests(new List<int> { 5, 0, 0, 0 }); }))) {
			g.Run("wait 1", "press startGame", "wait 3", "key LeftArrow", "wait 1", "key LeftArrow", "wait 17");
			Assert.Contains("chests: +4\n", g.Look());
			g.Run("press openChest", "wait 3");
			// The first chest adds a tenth copy of treasure 5: 9 + 1 = 10.
			Assert.Contains("chestProgress1: 10/10\n", g.Look());
			Assert.DoesNotContain("Error:", g.Output);
			g.Run("press openNextChest", "wait 3");
			Assert.Contains("chestMessage: NEW EXHIBIT!\n", g.Look());
			g.Run("press openNextChest", "wait 3", "press openNextChest", "wait 3");
			// Two more chests make three copies of treasure 0, which fills 3/3 and upgrades it.
			Assert.Contains("chestProgress1: 3/3\n", g.Look());
			Assert.Contains("chestMessage: EXHIBIT UPGRADED!\n", g.Look());
			g.Run("press handleOpenTreasures", "wait 1");
			string look = g.Look();
			Assert.StartsWith("screen: START\n", look);
			Assert.Contains("treasureName: TREASURE 0\ntreasureLevel: LEVEL 2\n", look);
			g.Quit();
			// Saved as id:copies pairs joined by |, here ten of treasure 5 and three of treasure
			// 0.
			Assert.Contains("TREASURES\t5:10|0:3\n", g.Prefs);
			Assert.Contains("CHESTS\t\n", g.Prefs);
			Assert.DoesNotContain("MONEY\t0\n", g.Prefs);
		}
	}

	[Fact]
	public void ParkBagsPayAndTimeAwayCounts() {
		// One copy of treasure 0, whose bag has 3 s left to fill.
		string prefs = Saved(0, p => { Owned(p, 0, 1); p.setTreasureRemainingTime(0, 3); p.saveTreasureTimes(); });
		// The same prefs, left 3 s earlier.
		string same = TestGame.NewPrefsFile();
		// QUIT_TIME holds a UTC file time. Writing now minus 3 s makes the copy look as if the
		// game had been left 3 s earlier.
		System.IO.File.WriteAllText(same, Regex.Replace(System.IO.File.ReadAllText(prefs), @"QUIT_TIME\t\d+", "QUIT_TIME\t" + DateTime.Now.AddSeconds(-3).ToFileTimeUtc()));
		using (TestGame g = new TestGame(prefs)) {
			g.Run("wait 0.1", "press scrollRight", "wait 0.5");
			Assert.DoesNotContain("bagValue", g.Look());
			// At 3.1 s into the session, past its 3 s, the bag shows 5 coins.
			g.Run("wait 2.5");
			Assert.Contains("bagValue: 5\n", g.Look());
			Assert.Contains("Clicked !", g.Run("tap 478 345", "wait 1"));
			// Collecting moves the 5 coins from the bag to the total, which was 0.
			Assert.Contains("totalCoins: 5\ndailyIncome: 0\n", g.Look());
			g.Quit();
			Assert.Contains("MONEY\t5\n", g.Prefs);
		}
		// The time away is the same on a device three hours behind UTC.
		string zone = System.Environment.GetEnvironmentVariable("TZ");
		// Etc/GMT+3 is the POSIX-style name for three hours behind UTC. TimeZoneInfo keeps the
		// local zone cached until ClearCachedData is called.
		System.Environment.SetEnvironmentVariable("TZ", "Etc/GMT+3");
		TimeZoneInfo.ClearCachedData();
		try {
			using (TestGame g = new TestGame(same)) {
				// With 3 s already spent away, the bag is full 0.1 s into this session.
				g.Run("wait 0.1");
				Assert.Contains("bagValue: 5\n", g.Look());
				g.Run("press scrollRight", "wait 0.5", "press getCoinFromTreasure", "wait 0.5");
				Assert.Contains("totalCoins: 5\ndailyIncome: 0\n", g.Look());
			}
		} finally {
			System.Environment.SetEnvironmentVariable("TZ", zone);
			TimeZoneInfo.ClearCachedData();
		}
	}

	[Fact]
	public void ShopBrowsesAndSelectsAnOwnedHero() {
		using (TestGame g = new TestGame(Saved(0, p => p.unlockPlayer(1)))) {
			g.Run("wait 1", "press openShop", "wait 0.5", "press scrollRight", "wait 0.5");
			// Hero 1's battery shows 55%, and dragging back to hero 0 shows 50%.
			Assert.Contains("battery: 55%\n", g.Look());
			g.Run("drag 200 640 600 640", "wait 1");
			Assert.Contains("battery: 50%\n", g.Look());
			g.Run("press scrollRight", "wait 0.5", "press selectCurrent", "press backFromShop", "wait 0.5");
			Assert.StartsWith("screen: START\n", g.Look());
			g.Quit();
			Assert.Contains("SELECTED_CHARACTER\t1\n", g.Prefs);
		}
	}

	[Fact]
	public void ShopCentersTheSelectedHeroWhateverItsPlace() {
		using (TestGame g = new TestGame(Saved(0, p => { p.unlockPlayer(2); p.setSelectedCharacter(2); }))) {
			g.Run("wait 1", "press openShop", "wait 0.5");
			// The heroes in another order than their ids.
			List<ShopPlayer> heroes = new List<ShopPlayer>(GameEngine.instance.playerPrefabs);
			// Reversed, the list's positions no longer match the heroes' ids, so focus must be
			// found by id.
			heroes.Reverse();
			ShopScreen shop = GameEngine.instance.guiController.shop;
			shop.init(2, heroes);
			Assert.Equal(2, shop.list.getFocused().getPlayer().playerId);
			Assert.True(shop.list.getFocused().isSelected());
		}
	}

	[Fact]
	public void BuyHeroOnlyWithEnoughCoins() {
		using (TestGame g = new TestGame(Saved(60))) {
			g.Run("wait 1", "press openShop", "wait 0.5", "press scrollRight", "wait 0.5");
			Assert.Contains("characterPrice: 50\n", g.Look());
			Assert.Contains("Analytics: buy_character player=1", g.Run("press buyCharacter", "wait 0.5"));
			// With 10 coins left, the next hero can't be bought and the more-coins offer opens.
			g.Run("press scrollRight", "wait 0.5", "press buyCharacter", "wait 0.5");
			Assert.Contains("priceCOINS_SMALL", g.Look());
			g.Quit();
			Assert.Contains("UNLOCKED_PLAYERS\t0|1\n", g.Prefs);
			Assert.Contains("MONEY\t10\n", g.Prefs);
		}
	}

	[Fact]
	public void FacebookLikeUnlocksHeroOnNextFocus() {
		using (TestGame g = new TestGame(Saved(0))) {
			g.Run("wait 1", "press openShop", "wait 0.5", "press scrollRight", "press scrollRight", "press scrollRight", "wait 0.5");
			Assert.Contains("OpenURL: https://", g.Run("press likeGame"));
			g.Run("wait 0.5");
			g.Quit();
			Assert.Contains("UNLOCKED_PLAYERS\t0|3\n", g.Prefs);
		}
	}

	[Fact]
	public void BatteryUpgradeIsSavedAndRaisesRunEnergy() {
		string prefs = Saved(400);
		using (TestGame g = new TestGame(prefs)) {
			// The upgrade raises hero 0's battery from 50% to 51% for 150 coins, taking money from
			// 400 to 250.
			g.Run("wait 1", "press openShop", "wait 0.5", "press upgradeBattery", "wait 0.5");
			Assert.Contains("battery: 51%\n", g.Look());
			g.Quit();
			Assert.Contains("MONEY\t250\n", g.Prefs);
			Assert.Contains("CHARACTERS_BATTERIES\t0:51\n", g.Prefs);
		}
		// A fresh session on the same prefs file reads the upgrade back.
		using (TestGame g = new TestGame(prefs)) {
			Assert.Equal(10.2f, GameEngine.instance.getCurrentEnvironment().getCurrentPlayer().getMaxEnergy(), 3);
		}
	}

	[Fact]
	public void TreasureBookListsBuildingsWithFoundCount() {
		using (TestGame g = new TestGame(Saved(0, p => Owned(p, 0, 1)))) {
			g.Run("wait 1", "press showInHouseOptions", "wait 1", "press openBook", "wait 0.5");
			string look = g.Look();
			Assert.StartsWith("screen: TREASURES\n", look);
			// One of 15 treasures is found. The doubled backslash in the C# string stands for a
			// literal backslash and n in the shown text.
			Assert.Contains("bookCount: TREASURES: \\n1/15\n", look);
			Assert.Contains("bookTreasure: TREASURE 0\nbookLevel: LVL 1\nbookProgress: UPGRADE PROGRESS: 1/3\n", look);
			// Splitting on the unknown entry's text gives one more piece than there are matches.
			// So there are 14 unknown treasures, the other 14 of the 15.
			Assert.Equal(14, look.Split("bookTreasure: ???").Length - 1);
			Assert.Contains("bookTreasure: ???\nbookLevel: LVL 0\nbookProgress: IS FOUND AROUND 23\nbookIncomeValue: ", look);
			Assert.DoesNotContain("MIN", look);
			g.Run("press closeBook", "wait 0.5");
			Assert.StartsWith("screen: IN_HOUSE\n", g.Look());
		}
	}
}
