/*
 * A condition met while the referenced environment is in the required state; starting it records
 * nothing.
 */
using UnityEngine;

public class EnvStateCondition : ActionCondition {
	
	public Environment env;
	
	public EnvironmentState requiredState;
	
	public override bool isFullfilled (){
		return env.getCurrentState() == requiredState;
	}
	
	public override void setStarted(){
		
	}
}
