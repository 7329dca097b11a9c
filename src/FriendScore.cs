/*
 * Pairs a friend's name with a score and a shown flag, sortable by score.
 */
using UnityEngine;

public class FriendScore: System.IComparable {
	public string friendName;
	public int score;
	public bool shown;

	public FriendScore (string n, int v) {
		friendName = n;
		score = v;
		shown = false;
	}

	/// <summary>
	/// Orders ascending by score; obj must be a FriendScore.
	/// </summary>
	public int CompareTo(object obj) {
		FriendScore other = obj as FriendScore;
		return score.CompareTo(other.score);
	}
}
