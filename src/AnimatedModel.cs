using UnityEngine;
using Spine.Unity;
using Spine;

public class AnimatedModel : PlayerModel {

	public SkeletonAnimation playerAnimation;
	
	public AnimationDefine[] anims = new AnimationDefine[0];
	
	protected ModelAnimation currentAnim;
	
	
	/// <summary>
	/// anims is indexed by (int)model, so it must cover every ModelAnimation value.
	/// </summary>
	public override void  playAnimation (ModelAnimation model){
		currentAnim = model;
		TrackEntry entry = anims[(int)model].applyTo(playerAnimation);	
		// For any skin other than "normall", the death animation starts 20% of the way in.
		if(model == ModelAnimation.DIE && anims[(int)model].animSkin!= "normall"){
			entry.TrackTime = 0.2f*entry.AnimationEnd;
		}
	}
	
	public override void initForSkin(string sk){
		base.initForSkin(sk);
		// Sets the skin and then resets the slots to setup pose, so attachments from the old skin
		// do not stay.
		playerAnimation.initialSkinName =sk;
		playerAnimation.skeleton.SetSkin(sk);
		playerAnimation.skeleton.SetSlotsToSetupPose();
	}
	
}
