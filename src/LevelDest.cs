/*
 * Level sign showing "LVL n" (1-based), a metre count and a miniature made from prefabs[lev] at
 * backPos, parented to the sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDest : MonoBehaviour {

	public SpriteText levelNumber;
	public SpriteText meters;

	public Transform backPos;
	public Transform headPos;

	protected GameObject miniature;

	public void init( int lev, int met, GameObject[] prefabs ) {
		levelNumber.Text = "LVL " + (lev + 1);
		meters.Text = met + "";

		// Any earlier miniature is destroyed, so re-running init keeps only one.
		if(miniature != null) {
			Destroy( miniature );
		}

		miniature = GameObject.Instantiate( prefabs[lev], backPos.position, Quaternion.identity ) as GameObject;

		miniature.transform.parent = transform;


	}

}
