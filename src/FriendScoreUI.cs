/*
 * Writes a friend's name and an integer score into two sprite text labels on each call.
 */
using UnityEngine;

public class FriendScoreUI : MonoBehaviour {

	public SpriteText friendName;

	public SpriteText score;

	public void setScore(string friend, int scr) {
		friendName.Text = friend;
		score.Text = scr.ToString();
	}
}
