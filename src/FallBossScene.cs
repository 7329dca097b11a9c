/*
 * A timed cut scene for the boss falling. It sends the boss along a spline through points, then
 * lets bossHandler call throwChest to spawn a special at the boss. After moveTimeout it tweens the
 * player and princess to their marks and unlocks an achievement. Music stops as the scene begins.
 */
using UnityEngine;
using System.Collections;

public class FallBossScene : TimedCutScene {
	
	public Transform fallingBoss;
	
	public float moveTime=1;

	public Transform[] points;
	
	public GameObject specialPrefab;
	
	protected Special currentSpecial;

	protected float moveTimeout=2f;
	
	public Transform ground;
	
	public BossHandler bossHandler;
	
	public GameObject princess;
	
	public Transform destPlayer;
	
	public Transform destPrincess;

	public override void startScene (FollowCamera camera, GameEngine gameEngine, OnBoolActionDone onSceneEnd)
	{
		base.startScene (camera, gameEngine, onSceneEnd);
		moveBoss();	
		
		ground.parent = transform.parent;
		
		bossHandler.init(new OnActionDone(throwChest));	
		

		
		// After 2 seconds, the player and princess each take 0.7 seconds to reach their marks.
		StartCoroutine(scheduledMoveHeroes(moveTimeout));		
		SoundEngine.getInstance().stopMusic();
	}
	
	IEnumerator scheduledMoveHeroes(float t){
		yield return new WaitForSeconds(t);
		moveHeroes();
	}
	
	protected void moveHeroes(){
		//move player
		LeanTween.move(gameEngine.getCurrentEnvironment().getCurrentPlayer().gameObject,destPlayer.position, 0.7f);
		LeanTween.move(princess, destPrincess.position, 0.7f);
		LeaderboardsAccessor.instance.unlockAchievement(AchievementType.PRINCESS_SAVED);
	}
	
	private void throwChest(){
		GameObject specObj = Instantiate(specialPrefab, fallingBoss.transform.position, Quaternion.identity) as GameObject;
		currentSpecial = specObj.GetComponent<Special>();
		currentSpecial.show();
		// The special is reparented to this scene's parent, like ground above, rather than to the
		// scene itself.
		currentSpecial.transform.parent= transform.parent;
	}

	
	public override void onCutSceneHidden ()
	{
		//nothing to do
	}

	
	protected override void handleScene ()
	{
		
	}
	
	protected void moveBoss(){
		Debug.Log("Boss scene started "+Time.time);
		// The waypoints are copied in order from points, and the boss tweens along them after a
		// 0.5 second delay.
		Vector3[] wps = new Vector3[points.Length];
		for(int i=0;i<wps.Length; i++){
			wps[i] =points[i].position;
		}
		
		LTSpline spline = new LTSpline(wps);
		

		LeanTween.moveSpline(fallingBoss.gameObject,  spline.pts, moveTime).setDelay(0.5f).setEase(LeanTweenType.easeInOutQuad); 
	
	}
	
}
