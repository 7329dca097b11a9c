/*
 * Plays a disappear animation on the Spine skeleton when the object is consumed, and can pick a
 * different animation depending on the direction of entry.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class AnimatedDissapear:DissapearObject
{
    public AnimationDefine define;

    public AnimationDefine rightDefine;

    public SkeletonAnimation anim;
    
    public override void consume(Player pl,Environment env,CellDirection dir)
    {
        // With no rightDefine, define plays for every direction; once rightDefine is set, define
        // plays only for BOTTOM_RIGHT and rightDefine plays for all others.
        if(rightDefine==null)
        {
            define.applyTo(anim);
        }
        else
        {
            if(dir==CellDirection.BOTTOM_RIGHT)
                define.applyTo(anim);
            else
                rightDefine.applyTo(anim);
        }
        

    }

    public override void clear()
    {}
}
