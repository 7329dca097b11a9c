// Stands in for the Unity engine's Social API: a local user, scores and achievements kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public enum UserScope { Global = 0, FriendsOnly = 1 }

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
	}

	public interface IScore
	{
		string leaderboardID { get; set; }
		long value { get; set; }
		string userID { get; }
	}

	public interface ILeaderboard
	{
		string id { get; set; }
		UserScope userScope { get; set; }
		IScore localUserScore { get; }
		IScore[] scores { get; }
		void LoadScores(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; internal set; }
		public string userName => "Player";
		public string id => "local";
		public IUserProfile[] friends => new IUserProfile[0];
		/// <summary>
		/// Authentication here always succeeds at once and the callback always gets true; the
		/// engine's real platforms can report a failed sign-in.
		/// </summary>
		public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
	}

	class Score : IScore
	{
		public string leaderboardID { get; set; }
		public long value { get; set; }
		public string userID { get; set; }
	}

	class Leaderboard : ILeaderboard
	{
		public string id { get; set; }
		public UserScope userScope { get; set; }
		public IScore localUserScore { get; private set; }
		public IScore[] scores { get; private set; } = new IScore[0];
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
			? new Score { leaderboardID = board, value = v, userID = user.id } : null;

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
		public static void ShowLeaderboardUI() => Debug.Log("Social: leaderboard UI");
		public static void ShowAchievementsUI() => Debug.Log("Social: achievements UI");
	}
}
