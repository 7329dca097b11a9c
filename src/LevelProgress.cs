/*
 * Progress bar between two LevelDest signs. setProgress puts the head at the left end, works out
 * its target by lerping toward the right end, and fills both signs. After 2 s a coroutine tweens
 * the head there over 0.3 s and brings in its panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelProgress : MonoBehaviour {

	public LevelDest startDest;
	public LevelDest destDest;
	public Transform head;
	public Transform left;
	public Transform right;

	/// <summary>
	/// Indexed by level index through LevelDest.init, so it needs an entry for every level shown.
	/// </summary>
	public GameObject[] backPrefabs;

	//destination of head progress
	protected Vector3 destProfress;

	/// <summary>
	/// val is a 0–1 fraction. For example, 0.25 puts the target a quarter of the way from left to
	/// right.
	/// </summary>
	public void setProgress( float val, int stInd, int endInd, int stMeters, int endMeters ) {
		//set head always on the left
		head.transform.localPosition = left.localPosition;

		//get destination
		destProfress = Vector3.Lerp( left.localPosition, right.localPosition, val );

		//start progress moving
		StartCoroutine( scheduledMoveHead(2f,destProfress) );

		//start dest
		startDest.init(stInd, stMeters, backPrefabs);
		destDest.init(endInd, endMeters, backPrefabs);
	}

	private IEnumerator scheduledMoveHead( float time, Vector3 dest ) {
		yield return new WaitForSeconds(time);
		// This reads the field, not dest. If setProgress runs again within the 2 s delay, every
		// pending move goes to the newest target.
		LeanTween.moveLocal( head.gameObject, destProfress, 0.3f );
		head.GetComponent<UIPanel>().BringIn();
	}

}
