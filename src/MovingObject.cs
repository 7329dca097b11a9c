using UnityEngine;

public class MovingObject : MonoBehaviour {
	public Transform firstTransform;
	public Transform secondTransform;
	public float moveSpeed;
	public bool goUp;
	public bool moving;
	protected float time;
	protected Transform stTr;
	protected Transform destTr;
	public bool changeScale;
	
	void Awake () {
		stTr = firstTransform;
		destTr = secondTransform;
		// The first leg goes from first to second, so the flag starts in that direction.
		goUp = true;
	}

	
	// Update is called once per frame
	void Update () {
		if(moving){
			time += Time.deltaTime * moveSpeed;
			// time runs 0 to 1 per leg; on reaching 1 the endpoints swap and it restarts, so the
			// object ping-pongs. A moveSpeed of 0.5 gives two seconds per leg.
			if(time >= 1){
				goUp = !goUp;
				if(goUp){
					stTr = firstTransform;
					destTr = secondTransform;
				} else {
					destTr = firstTransform;
					stTr = secondTransform;
				}
				time = 0;
				// Mirrors the object on X so it faces the new direction.
				if(changeScale){
					transform.localScale = new Vector3(-1 * transform.localScale.x, transform.localScale.y, transform.localScale.z);
				}
			}
			transform.localPosition = Vector3.Lerp(stTr.localPosition, destTr.localPosition, time);
		}
	}
}
