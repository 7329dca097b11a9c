/*
 * Adds Spine animation to a treasure model. start applies the configured animation, and stop fades
 * track 0 to an empty animation over 0.3 s.
 */
using UnityEngine;
using Spine.Unity;

public class TreasureAnimatedModel : TreasureModel {

    public SkeletonAnimation animation;

    public AnimationDefine define;	

    public override void stop() {
        base.stop();
        animation.state.SetEmptyAnimation(0, 0.3f);
    }

    public override void start() {
        base.start();
        define.applyTo(animation);
    }

}
