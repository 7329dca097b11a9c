/*
 * Plays Spine animations for a player model. Each ModelAnimation value picks an AnimationDefine
 * that is applied to the skeleton, and skin setup writes the skin name into both the component and
 * its skeleton.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class AnimatedModel : PlayerModel {

	public SkeletonAnimation playerAnimation;
	
	public AnimationDefine[] anims = new AnimationDefine[0];
	
	protected ModelAnimation currentAnim;
	
	
	/// <summary>
	/// anims is indexed by (int)anim, so it must cover every ModelAnimation value.
	/// </summary>
	public override void  playAnimation (ModelAnimation anim){
		currentAnim = anim;
		TrackEntry entry = anims[(int)anim].applyTo(playerAnimation);	
		// For DIE, unless the define's skin is "normall", playback starts at 20% of the animation
		// end; an end of 1.5s starts at 0.3s.
		if(anim == ModelAnimation.DIE && anims[(int)anim].animSkin!= "normall"){
			entry.TrackTime = 0.2f*entry.AnimationEnd;
		}
	}
	
	public override void initForSkin(string sk){
		base.initForSkin(sk);
		playerAnimation.initialSkinName =sk;
		playerAnimation.skeleton.SetSkin(sk);
		playerAnimation.skeleton.SetSlotsToSetupPose();
	}
	
}
