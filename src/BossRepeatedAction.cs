/*
 * Calls doStuff by name through Unity Invoke: every actionTimeout seconds after firstAction, or
 * just once when the timeout is zero or less. Finishing cancels the pending calls.
 */
using UnityEngine;

public abstract class BossRepeatedAction : BossAction {
	
	public float firstAction=0.3f;
	
	public float actionTimeout= 0.6f;
	
	protected string method="doStuff";

	protected override void startAction(){
		if(actionTimeout>0){
			InvokeRepeating(method, firstAction, actionTimeout);
		}else{
			Invoke(method, firstAction);
		}
	}
	
	protected abstract void doStuff();
	
	protected override void actionFinished(){
		CancelInvoke(method);
		handleActionDone();
	}
	
	
}
