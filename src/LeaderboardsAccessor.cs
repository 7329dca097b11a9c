/*
 * Wraps Unity's Social API for sign-in, score and achievement reports and the platform's built-in
 * UIs. initialize stores a board name and two callbacks; authenticate(true) then loads that
 * board's friends-only scores, passing the local user's score to onBest and the whole board to
 * onFriends. Score and achievement reports only log whether they succeeded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// The game's leaderboards and achievements on Unity's Social API. Board and achievement ids are the
/// lower-case names of LeaderboardType and AchievementType. The scene's one instance is set in Awake.
/// </summary>
public class LeaderboardsAccessor : MonoBehaviour
{
	public delegate void OnBestScoreLoaded(string leaderboard, long value);
	public delegate void BoardLoadedEvent(ILeaderboard board);

	public static LeaderboardsAccessor instance;

	protected string leaderboardName;
	protected OnBestScoreLoaded onBest;
	protected BoardLoadedEvent onFriends;

	void Awake()
	{
		instance = this;
	}

	public string getLeaderboardName(int i)
	{
		// For example, getLeaderboardName(2) gives "level", and an int outside the enum gives its
		// digits.
		return ((LeaderboardType)i).ToString().ToLower();
	}

	public void initialize(string leaderboardName, OnBestScoreLoaded onBest, BoardLoadedEvent onFriends)
	{
		this.leaderboardName = leaderboardName;
		this.onBest = onBest;
		this.onFriends = onFriends;
	}

	// loadScores: load the friends' board once the user is in
	public void authenticate(bool loadScores)
	{
		Social.localUser.Authenticate(ok =>
		{
			Debug.Log("Social authenticated: " + ok);
			if (ok && loadScores)
				this.loadFriendsBoard();
		});
	}

	protected void loadFriendsBoard()
	{
		ILeaderboard board = Social.CreateLeaderboard();
		// initialize must run before authenticate(true), or this id is null.
		board.id = this.leaderboardName;
		board.userScope = UserScope.FriendsOnly;
		board.LoadScores(ok =>
		{
			if (!ok)
				return;
			// A user with no score on the board gets no onBest call, but onFriends still runs.
			if (board.localUserScore != null && this.onBest != null)
				this.onBest(board.id, board.localUserScore.value);
			if (this.onFriends != null)
				this.onFriends(board);
		});
	}

	public string getFriendForId(string id)
	{
		foreach (IUserProfile f in Social.localUser.friends)
			if (f.id == id)
				return f.userName;
		// An id that is not among the local user's friends comes back unchanged.
		return id;
	}

	public void submitScore(LeaderboardType t, long v)
	{
		string board = this.getLeaderboardName((int)t);
		Social.ReportScore(v, board, ok => Debug.Log("Score " + v + " to " + board + ": " + ok));
	}

	public void unlockAchievement(AchievementType a)
	{
		string id = a.ToString().ToLower();
		// Progress 100 reports the achievement as fully unlocked.
		Social.ReportProgress(id, 100.0, ok => Debug.Log("Achievement " + id + ": " + ok));
	}

	public void showLeaderboards()
	{
		Social.ShowLeaderboardUI();
	}

	public void showAchievements()
	{
		Social.ShowAchievementsUI();
	}
}
