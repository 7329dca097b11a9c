/*
 * Base for scripted boss steps. performAction stores the player, environment, boss and scene,
 * starts the done condition, runs startAction and registers with the scene. Each frame the step
 * finishes once its condition holds. Finishing unregisters it and launches every entry in
 * nextActions with the same context. An action with no condition runs until handleActionDone is
 * called from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BossAction : MonoBehaviour {
	
	public List<BossAction> nextActions;
	
	protected Player player;
	
	protected Environment environment;
	
	protected Boss boss;
	
	protected BossScene bossScene;

	protected bool active;
	
	public ActionCondition doneCondition;

	protected abstract void startAction ();

	protected abstract void actionFinished ();
	
	public virtual void performAction(Player pl, Environment env, Boss bs, BossScene bscene){
		this.player = pl;
		this.environment = env;
		this.boss = bs;
		this.bossScene = bscene;	
		active = true;
		
		if(doneCondition!=null){
			doneCondition.setStarted();
		}
		
		startAction ();		
		bscene.addActiveAction(this);
	}
	
	// Update is called once per frame
	void Update () {
		if(active){
			if(doneCondition!=null && doneCondition.isFullfilled()){
				handleActionDone();
			}else{
				handleUpdateAction();
			}
		}
	}
	
	protected virtual void handleUpdateAction(){
		
	}
	
	public void handleActionDone(){
		// The active guard lets this run only once per performAction, even when it is reached
		// again from actionFinished or the scene's stop loop.
		if(active){
			active=false;
			actionFinished ();	
			bossScene.removeActiveAction(this);
			foreach(BossAction action in nextActions){
				action.performAction(player, environment, boss, bossScene);
			}
		}
	}
}
