/*
 * A repeated boss action that tears down terrain. Each timed tick destroys a row, marks the action
 * as destroying and breaks the scene's rigid parts loose. While destroying is set, the per-frame
 * update destroys more rows, at most every 0.15 seconds, as long as the boss is more than
 * bossPositionDelta above the camera. destroyedRows counts every row removed.
 */
using UnityEngine;

public class BossDestroyAction : BossRepeatedAction {

	protected bool destroying;
	
	protected float currentTimeout;
	
	protected float lastBreakTime;
	
	protected int destroyedRows;
	
	protected Transform cameraTransform;
	
	public float bossPositionDelta=3;
	
	protected override void doStuff ()		
	{
		Debug.Log ("DESTROING" + " " + Time.time);
		performDestroy();
		destroying = true;
		currentTimeout = getTimeout();
		cameraTransform = GameEngine.instance.followCamera.transform;
		// activateRigidParts reads the scene's player, so BossScene.start must have run.
		bossScene.activateRigidParts();
	}
	
	protected override void actionFinished ()
	{
		Debug.Log ("DESTROING FINISHED" + " " + Time.time);
		
		base.actionFinished ();
		// destroying is cleared after the base cancels the repeating tick, which stops the
		// per-frame row breaking.
		destroying = false;
	}
	
	protected void performDestroy(){
		GameEngine.instance.getCurrentEnvironment().destroyRow();
		lastBreakTime = Time.time;
		destroyedRows++;
	}
	
	protected override void handleUpdateAction ()
	{
		base.handleUpdateAction ();
		if(destroying){
			if((boss.transform.position.y-cameraTransform.position.y)>bossPositionDelta && Time.time-lastBreakTime>=0.15f){
				lastBreakTime = Time.time;
				Debug.Log ("DESTROING ROW" + " " + Time.time);
				performDestroy();
			}
		}
	
	}
	
	protected float getTimeout(){
		
		float dist = Mathf.Abs(player.transform.position.y-boss.transform.position.y);
		
		if(dist<0.5f){
			dist = 0.5f;
		}
		float timeout = Mathf.Clamp(1f/dist, 0.15f, 0.5f) - destroyedRows*0.005f;
			
		return 0.5f;
	}

}
