/*
 * A repeated boss step that shakes the follow camera on each tick.
 */
using UnityEngine;

public class BossShakeAction : BossRepeatedAction {
	protected override void doStuff ()
	{
		GameEngine.instance.followCamera.playShake();

	}
	
}
