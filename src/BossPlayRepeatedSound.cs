/*
 * A repeated boss step that plays the configured environment sound on each tick.
 */
using UnityEngine;

public class BossPlayRepeatedSound : BossRepeatedAction {
	
	public EnvironmentEffect envEffect;
	
	protected override void doStuff ()
	{
		SoundEngine.getInstance().playEnvironmentEffect(envEffect);
	}
}
