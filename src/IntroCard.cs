/*
 * A single intro card. When shown, it waits animationStartTimeout, then applies its skeleton
 * animation and plays a UI sound. Hiding fades track 0 to empty over 0.3 s. The intro screens read
 * its showTime, hideTime, content and focusTime to schedule and focus cards.
 */
using UnityEngine;
using System.Collections;
using GameToolkit.Localization;
using Spine.Unity;

public class IntroCard : GameScreen
{
	public AnimationDefine define;
	public SkeletonAnimation animat;
	protected bool skipped;
	public LocalizedText content;
	public UIClipType clip;
	
	public float animationStartTimeout = .3f;
	public float showTime = .3f;
	public float hideTime = 2.3f;
	public string storyText = "LOVE AND CANDIES";
	public float focusTime = .3f;

	public override void show()
	{
		base.show();
		StartCoroutine(scheduledStartAnim(animationStartTimeout));
	}

	protected IEnumerator scheduledStartAnim(float t)
	{
		yield return new WaitForSeconds(t);
		define.applyTo(animat);
        SoundEngine.getInstance().playUIClip(clip);
	}

	public override void hide()
	{
		base.hide();
		animat.state.SetEmptyAnimation(0, .3f);
	}
}
