/*
 * A boss step that switches the boss to the configured state when it starts.
 */
using UnityEngine;

public class BossStateAction : BossAction {
	public BossState state;
	
	protected override void startAction ()
	{
		boss.applyState(state);
	}
	
	protected override void actionFinished ()
	{
		
	}
}
