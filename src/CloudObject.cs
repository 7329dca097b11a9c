/*
 * A cloud screen that holds an offset for the next cloud and a fixed 0.3 s show delay.
 */
using UnityEngine;

public class CloudObject : GameScreen
{
	public Transform nextObjectLoc;

	protected float showTimeout = .3f;

	public float getShowTimeout()
	{
		return showTimeout;
	}
}
