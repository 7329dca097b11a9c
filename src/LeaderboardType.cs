/// <summary>
/// The game's leaderboards; getLeaderboardName(0) is the best-score board.
/// </summary>
public enum LeaderboardType
{
	SCORE = 0,
	TOTAL,
	LEVEL,
	TREASURES
}
