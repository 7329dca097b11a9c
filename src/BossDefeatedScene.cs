/*
 * A timed cut scene for a beaten boss: it puts the boss in DEFEATED, sets its rotation going, and
 * plays the player's fall and a mole-fall sound.
 */
using UnityEngine;

public class BossDefeatedScene : WindaScene {
	
	public Boss boss;
	
	protected RotationgObject bossRot;
	

	public override void startScene (FollowCamera camera, GameEngine gameEngine, OnBoolActionDone onSceneEnd)
	{
		base.startScene (camera, gameEngine, onSceneEnd);		
		boss.applyState(BossState.DEFEATED);
		bossRot = boss.GetComponent<RotationgObject>();
		bossRot.rotating=true;
		
		player.playFallingAnimation();
		SoundEngine.getInstance().playEnemyEffect(EnemyEffect.MOLE_FALL);
	}
}
