/*
 * Swings the object back and forth about its local z axis without end using LeanTween, with each
 * tween's completion starting the opposite one.
 */
using UnityEngine;
using DG.Tweening;

//rotates object at specified intervals
public class RotateTimeObject : MonoBehaviour {

    protected float rotateStart;
    protected bool rotateLeft = false;

    public float rotateTime = 0.5f;
    public float rotateAngle = 20f;

	public bool startUp=true;

	// Use this for initialization
	void Start () {
        rotateStart = Time.time - rotateTime / 2;

        // Clears tweens already on the object first; startUp picks whether the first swing goes to
        // +rotateAngle or -rotateAngle, each lasting rotateTime*4.
        LeanTween.cancel(gameObject);
        
        if(startUp)
        {
		    doRotation();
        } else
        {
            onCompleteRotation();
        }
    }

    public void onCompleteRotation()
    {
        LeanTween.rotateLocal(gameObject, new Vector3(0,0,-rotateAngle), rotateTime*4).setEase(LeanTweenType.easeInOutQuad).setOnComplete(doRotation);
    }

	public void doRotation(){
		LeanTween.rotateLocal(gameObject, new Vector3(0,0,rotateAngle), rotateTime*4).setEase(LeanTweenType.easeInOutQuad).setOnComplete(onCompleteRotation);
    }
}
