// Stands in for the Unity engine's Social API: a local user, scores and achievements kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global = 0, FriendsOnly = 1 }
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
	public enum UserState { Online = 0, OnlineAndAway = 1, OnlineAndBusy = 2, Offline = 3, Playing = 4 }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		string userID { get; }
		DateTime date { get; }
		int rank { get; }
		void ReportScore(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
		bool loading { get; }
		string title { get; }
		void LoadScores(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string userName => "Player";
		public string id => "local";
		public bool isFriend => false;
		public UserState state => UserState.Online;
		public bool underage => false;
		public IUserProfile[] friends => new IUserProfile[0];
		public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
	}

	class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
		public DateTime date { get; set; }
		public int rank { get; set; }
		public void ReportScore(Action<bool> callback) => Social.ReportScore(value, leaderboardID, callback);
	}

	class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;
		public IScore localUserScore { get; private set; }
		public IScore[] scores { get; private set; } = new IScore[0];
		public bool loading => false;
		public string title => id;
		public void LoadScores(Action<bool> callback)
		{
			localUserScore = Social.bestScore(id);
			scores = localUserScore == null ? new IScore[0] : new IScore[] { localUserScore };
			callback?.Invoke(Social.localUser.authenticated);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		static LocalUser user = new LocalUser();
		static readonly Dictionary<string, long> best = new Dictionary<string, long>();
		static readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

		internal static void reset() { user = new LocalUser(); best.Clear(); achievements.Clear(); }
		internal static IScore bestScore(string board) => best.TryGetValue(board ?? "", out long v)
			? new Score { leaderboardID = board, value = v, userID = user.id, date = DateTime.Now, rank = 1 } : null;

		public static ILocalUser localUser => user;
		public static ILeaderboard CreateLeaderboard() => new Leaderboard();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok && (!best.TryGetValue(board, out long old) || score > old)) best[board] = score;
			callback?.Invoke(ok);
		}
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			if (ok && (!achievements.TryGetValue(achievementID, out double old) || progress > old)) achievements[achievementID] = progress;
			callback?.Invoke(ok);
		}
		public static void LoadScores(string board, Action<IScore[]> callback)
		{
			IScore s = bestScore(board);
			callback?.Invoke(s == null ? new IScore[0] : new[] { s });
		}
		public static void ShowLeaderboardUI() => Debug.Log("Social: leaderboard UI");
		public static void ShowAchievementsUI() => Debug.Log("Social: achievements UI");
	}
}
