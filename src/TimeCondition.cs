/*
 * A condition met once time seconds have passed since setStarted; if it is never started, it
 * counts from time zero.
 */
using UnityEngine;

public class TimeCondition : ActionCondition {
	
	public float time;
	
	protected float startTime;
	public override bool isFullfilled (){
		return Time.time-startTime>=time;
	}
	
	public override void setStarted(){
		startTime =Time.time;
	}
}
