/*
 * A disappear effect that plays the animation defined for the dig direction, indexing define by
 * the CellDirection value; clearing does nothing.
 */
using UnityEngine;
using Spine.Unity;

public class DirectionalAnimatedDissapear : DissapearObject {

	public AnimationDefine[] define;

	public SkeletonAnimation anim;
    
    public override void consume(Player pl, Environment env, CellDirection dir)
	{
        define[(int)dir].applyTo(anim);
	}

	public override void clear()
	{
        // Nothing here
    }
}
