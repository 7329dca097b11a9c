/*
 * Tutorial screen that plays a Spine animation with timed sounds and a finger tap, then asks
 * GameEngine to skip it once showWindow seconds pass. show resets the skeleton to `initial`,
 * records showTime and starts four coroutines. The tutorial animation starts at tutorialTime, the
 * checkpoint sound at 0.7 s, the dig tap at 1.5 s, and at 2.5 s the collect object is swapped for
 * the grab object.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;

public class HowToPlayScreen : GameScreen {

	public AnimationDefine animDef;
	public AnimationDefine initial;
	public SkeletonAnimation anim;

	protected float showTime; //t show started

	//finger ais
	public TapFinger finger;
	public GameObject collectObj;
	public GameObject grabObj;

	public float tutorialTime = 0.5f;

	public float skipTime = 0.7f;
	public float showWindow = 5f;

	//normal show
	public override void show() {
		//init anim
		//init time
			base.show();
			anim.ClearState();
			initial.applyTo(anim);
			showTime = Time.time;

			collectObj.SetActive(true);
			grabObj.SetActive(false);

			StartCoroutine( scheduledPlayTutorial(tutorialTime) );
			// Unlike the tap and battery steps, this sound plays even if the screen was hidden
			// first.
			StartCoroutine( scheduledPlayCheck(0.7f) );
			StartCoroutine( scheduledPlayBattery(2.5f) );
			StartCoroutine( scheduledPlayTap(1.5f) );
			
	}

	private IEnumerator scheduledPlayCheck(float t) {
		yield return new WaitForSeconds(t);
		SoundEngine.getInstance().playEnvironmentEffect( EnvironmentEffect.CHECKPOINT );
	}

	private IEnumerator scheduledPlayBattery(float time) {
		yield return new WaitForSeconds(time);
		//to stop if skipped
		if(isVisible()) {
			SoundEngine.getInstance().playEffectClip( GameplayEffect.ENERGY_COLLECT );
			collectObj.SetActive(false);
			grabObj.SetActive(true);
		}
	}

	private IEnumerator scheduledPlayTap(float time) {
		yield return new WaitForSeconds(time);
		//to stop if skipped
		if(isVisible()) {
			SoundEngine.getInstance().playPlayerEffect( PlayerEffect.DIG );
			finger.playTap();
		}
	}

	/// <summary>
	/// After showWindow seconds this calls skipHowToPlay on every frame while the screen stays
	/// visible.
	/// </summary>
	private void Update() {
		if(isVisible()) {
			if(Time.time - showTime > showWindow) {
				GameEngine.instance.skipHowToPlay();
			}
		}
	}

	/// <summary>
	/// With skipTime 0.7 a skip is allowed only after 0.7 s from the last show.
	/// </summary>
	public bool canBeSkipped() {
		return Time.time - showTime > skipTime;
	}

	private IEnumerator scheduledPlayTutorial(float t) {
		yield return new WaitForSeconds(t);
		animDef.applyTo(anim);
	}

}
