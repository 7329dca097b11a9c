/*
 * Plays a skeleton animation picked by cloud state: show plays the IN entry and hide plays the OUT
 * entry, either at once or after a delay.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class AnimatedCloud : GameScreen
{
	public AnimationDefine[] anims;
	public SkeletonAnimation anim;
	public Transform parentSeqs;

	public override void show ()
	{
		showAnim(CloudState.IN);
	}

	public override void hide ()
	{
		showAnim(CloudState.OUT);
	}

	protected IEnumerator scheduledShowAnim(CloudState cs, float t)
	{
		yield return new WaitForSeconds(t);
		showAnim(cs);
	}

	protected void showAnim(CloudState st)
	{
		// The state's integer value is used as an index into anims, so anims needs an entry at
		// each value that is used.
		anims[(int)st].applyTo(anim);
	}
}
