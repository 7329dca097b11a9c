/*
 * A boss step that plays a particle system while it is active and stops it when the step finishes.
 */
using UnityEngine;

public class BossParticlesState : BossAction {
	
	public ParticleSystem particles;

	protected override void startAction ()
	{
		Debug.Log ("Starting particles: " + Time.time);
		particles.Play();
	}
	
	protected override void actionFinished ()
	{
		Debug.Log ("Stopping particles: " + Time.time);
		particles.Stop();
	}
}
