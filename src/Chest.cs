/*
 * A chest is thrown up and to the left, opens its Spine animation two seconds later, and after
 * another half second asks the game engine to pay the final reward from coinsStart.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Chest:Special
{
    public Rigidbody2D rigid;

    public SkeletonAnimation anim;

    public AnimationDefine def;

    public Transform coinsStart;

    public float throwStrength=50;

    public override void show()
    {
        // With the default strength of 50 the force is (-30, 200).
        rigid.AddForce(new Vector3(-0.6f,4)*throwStrength);
        StartCoroutine(scheduledOpen(2));
    }

    protected IEnumerator scheduledOpen(float t)
    {
        yield return new WaitForSeconds(t);
        open();
    }


    public void open()
    {
        def.applyTo(anim);
        // The coins appear 0.5 s after the animation starts, which is 2.5 s after show.
        StartCoroutine(scheduledShowCoins(0.5f));
    }

    protected IEnumerator scheduledShowCoins(float time)
    {
        yield return new WaitForSeconds(time);
        GameEngine.instance.applyFinalReward(coinsStart);
        
    }

}
