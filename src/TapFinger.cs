/*
 * Makes a finger graphic pulse by shrinking it to inScale and growing it back to outScale. In auto
 * mode the first pulse comes firstTapTimeout seconds after show. Update then starts a new pulse
 * whenever more than outTime has passed since the last one began.
 */
using UnityEngine;
using System.Collections;

public class TapFinger : GameScreen {

	protected float tapTime;
	public float outTime=1;
	public float scaleTime=0.2f;
	public Vector3 inScale=new Vector3(0.8f,0.8f,1);
	public Vector3 outScale=new Vector3(1.1f,1.1f,1);
	public float firstTapTimeout=0.5f;
	public bool auto;
	protected bool firstShown;

	public void playTap(){

		LTDescr descr=LeanTween.scale(gameObject,inScale,scaleTime);
		descr.setOnComplete(onTapped);
		// tapTime marks when the pulse starts, not when it ends, so with outTime 1 pulses start
		// about once a second, whatever scaleTime is.
		tapTime=Time.time;
	}

	private void onTapped(){
		LeanTween.scale(gameObject,outScale,scaleTime);
	}

	public override void show () {
		base.show ();
		// firstShown keeps Update from pulsing before the scheduled first tap; the coroutine sets
		// it.
		firstShown=false;
		transform.localScale=outScale;
		if(auto){
			StartCoroutine(scheduledFirstTap(firstTapTimeout));
		}
	}

	private IEnumerator scheduledFirstTap(float t){
		yield return new WaitForSeconds(t);
		firstShown=true;
		playTap();
	}

	private void Update(){
		if(isVisible()&&(Time.time-tapTime>outTime)&&auto&&firstShown){
			playTap();
		}
	}
}
