/*
 * A cut scene that finishes sceneTime seconds after startScene. It records the start time after
 * the base setup and compares it with Time.time.
 */
using UnityEngine;

public abstract class TimedCutScene : CutScene {
	
	public float sceneTime=1f;
	
	protected float startTime;

	
	public override void startScene(FollowCamera camera, GameEngine gameEngine, OnBoolActionDone onSceneEnd){
		base.startScene (camera, gameEngine, onSceneEnd);
		startTime=Time.time;
	}
	
	protected override bool isFinished (){
		return Time.time-startTime >=sceneTime;
	}
}
