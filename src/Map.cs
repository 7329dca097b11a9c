using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The world map: sets up its locations and their lines, marks friends' scores along the path
/// and scrolls the map's ScrolledObject so a location comes to the middle of the GUI camera.
/// </summary>
public class Map : MonoBehaviour {

	// Ordered along the path, so their startScore values grow.
	public Location[] locations;
	// The moving map content (the same object as MapScreen.scrolled).
	public ScrolledObject scrolled;
	// Carries a FriendScoreUI.
	public GameObject friendScorePrefab;
	public Vector3 friendDelta = new Vector3(-0.6f, 0, -0.1f);
	public float scrollTime = 1f;

	protected Dictionary<string, FriendScoreUI> friends = new Dictionary<string, FriendScoreUI>();

	/// <summary>
	/// Lines are placed only after every location knows its state, since a line reads both ends.
	/// </summary>
	public void init() {
		for (int i = 0; i < locations.Length; i++) {
			Location l = locations[i];
			l.init(GameEngine.instance.isCheckpointUnlocked(l.destLevelId, l.destCheckpointIndex, l.type));
		}
		for (int i = 0; i < locations.Length; i++) {
			locations[i].placeLines();
		}
	}

	/// <summary>
	/// One marker per friend name, moved when the same friend is placed again.
	/// </summary>
	public void placeFriendScore(int score, string friendName) {
		FriendScoreUI f;
		if (!friends.TryGetValue(friendName, out f)) {
			GameObject g = Instantiate(friendScorePrefab) as GameObject;
			f = g.GetComponent<FriendScoreUI>();
			f.transform.parent = transform;
			friends[friendName] = f;
		}
		f.setScore(friendName, score);
		f.transform.position = getScorePosition(score) + friendDelta;
	}

	/// <summary>
	/// Interpolates between the two locations whose startScore values surround the score.
	/// </summary>
	protected Vector3 getScorePosition(int score) {
		int i = 0;
		while (i < locations.Length - 1 && locations[i + 1].startScore <= score) {
			i++;
		}
		if (i == locations.Length - 1) {
			return locations[i].transform.position;
		}
		Location a = locations[i];
		Location b = locations[i + 1];
		float f = Mathf.Clamp((float)(score - a.startScore) / (b.startScore - a.startScore), 0, 1);
		return Vector3.Lerp(a.transform.position, b.transform.position, f);
	}

	public void scrollTo(int world, int checkpoint, bool immediate) {
		for (int i = 0; i < locations.Length; i++) {
			if (locations[i].destLevelId == world && locations[i].destCheckpointIndex == checkpoint && !locations[i].isEmpty()) {
				scrollToTransform(locations[i].transform, scrollTime, immediate);
				return;
			}
		}
	}

	/// <summary>
	/// Moves the scrolled content so t lands on the GUI camera's centre, within minPos..maxPos.
	/// </summary>
	public void scrollToTransform(Transform t, float time, bool immediate) {
		Transform s = scrolled.transform;
		Vector3 view = GameEngine.instance.guiController.guiCamera.transform.position;
		Vector3 p = s.localPosition;
		if (scrolled.vertical) {
			p = new Vector3(p.x, Mathf.Clamp(p.y + view.y - t.position.y, scrolled.minPos.localPosition.y, scrolled.maxPos.localPosition.y), p.z);
		} else {
			p = new Vector3(Mathf.Clamp(p.x + view.x - t.position.x, scrolled.minPos.localPosition.x, scrolled.maxPos.localPosition.x), p.y, p.z);
		}
		LeanTween.cancel(scrolled.gameObject);
		if (immediate) {
			s.localPosition = p;
		} else {
			scrolled.scrollTo(p, time);
		}
	}
}
