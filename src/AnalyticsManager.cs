/*
 * Builds one Debug.Log line per analytics event. Each public report method fixes the event name
 * and hands report a flat list of alternating names and values, which report joins in order as
 * space-separated name=value pairs.
 */
using UnityEngine;

/// <summary>
/// The game's analytics events. There is no analytics SDK here: this plain stand-in logs each event
/// as one line "Analytics: <event> name=value ...".
/// </summary>
public static class AnalyticsManager
{
	/// <summary>
	/// Values print through string concatenation, so bools appear as True or False and null as
	/// empty text.
	/// </summary>
	static void report(string ev, params object[] args)
	{
		string line = "Analytics: " + ev;
		// Steps two at a time and stops once no value follows: with five args, pairs 0-1 and 2-3
		// print and arg 4 is dropped.
		for (int i = 0; i + 1 < args.Length; i += 2)
			line += " " + args[i] + "=" + args[i + 1];
		Debug.Log(line);
	}

	public static void reportBuyCharacter(int playerId, int unlockedChars, int price)
	{
		report("buy_character", "player", playerId, "unlocked", unlockedChars, "price", price);
	}

	public static void reportContinue(int score, int playerId, bool adsRemoved)
	{
		report("continue", "score", score, "player", playerId, "ads_removed", adsRemoved);
	}

	public static void reportGameOver(int startWorld, int score, int bestScore, int coins, int totalCoins, int sessionPlays, int world, int playerId, int treasures, int totalDigs)
	{
		// Twenty args make ten full pairs, so nothing is dropped.
		report("game_over", "start_world", startWorld, "score", score, "best", bestScore, "coins", coins, "total_coins", totalCoins,
			"session_plays", sessionPlays, "world", world, "player", playerId, "treasures", treasures, "total_digs", totalDigs);
	}

	public static void reportIncomeGet(int treasureId, int coins)
	{
		report("income_get", "treasure", treasureId, "coins", coins);
	}

	public static void reportOpenChest(int totalDigs, int sessionPlays, int treasures, int totalCoins)
	{
		report("open_chest", "total_digs", totalDigs, "session_plays", sessionPlays, "treasures", treasures, "total_coins", totalCoins);
	}

	public static void reportPurchase(string product)
	{
		report("purchase", "product", product);
	}

	public static void reportQuit(float time, int runTime, int sessionPlays, int totalDigs, int totalCoins, int bestScore, int treasures)
	{
		// time is the only float argument and prints in float's default format.
		report("quit", "time", time, "run_time", runTime, "session_plays", sessionPlays, "total_digs", totalDigs, "total_coins", totalCoins,
			"best", bestScore, "treasures", treasures);
	}

	public static void reportTreasureAchieved(int treasureId, int owned)
	{
		report("treasure_achieved", "treasure", treasureId, "owned", owned);
	}

	public static void reportVideo(int type)
	{
		report("video", "type", type);
	}
}
