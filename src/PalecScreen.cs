/*
 * Loops a finger graphic through the dests points with LeanTween while the screen is visible. Each
 * finished move starts the next one, and the finger shrinks on reaching the third leg and grows on
 * the fourth.
 */
using UnityEngine;

public class PalecScreen : GameScreen {

	public GameObject palec;
	public Transform[] dests;
	/// <summary>
	/// Holds one duration per destination; it needs at least as many entries as dests.
	/// </summary>
	public float[] moveTimes=new float[]{1,1,1,1};
	public float delay=1;
	protected int currentDest;
	private LTDescr desc;
	protected Vector3 inScale=new Vector3(0.8f,0.8f,1);
	protected Vector3 outScale=new Vector3(1.1f,1.1f,1);

	public override void show () {
		base.show ();
		// Any running tween on the finger is cancelled so that a repeated show does not start a
		// second loop.
		if(LeanTween.isTweening(palec)){
			LeanTween.cancel(palec);
		}
			animatePalec();
	}

	public override void hide () {

		base.hide ();
	}
	protected void animatePalec(){
		// The finger snaps to dests[0] first. currentDest is not reset, so a reshow continues the
		// cycle from where it stopped.
		palec.transform.position=dests[0].position;
		desc=LeanTween.move(palec,dests[currentDest],moveTimes[currentDest]);
		desc.setDelay(delay);
		desc.setOnComplete (onMoveCompleted);

	}

	protected void onMoveCompleted(object ob){
		if(isVisible()){
			// Wraps round the destinations; with 4 dests the index goes 3 → 0. The chain stops
			// once the screen is hidden.
			currentDest=(currentDest+1)%dests.Length;

			desc=LeanTween.move(palec,dests[currentDest],moveTimes[currentDest]);
			if(currentDest==2){
				LeanTween.scale(palec,inScale,0.3f);
			}
			if(currentDest==3){
				LeanTween.scale(palec,outScale,0.3f);
			}
			desc.setOnComplete (onMoveCompleted);
		}
	}


}
