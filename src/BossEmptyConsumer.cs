/*
 * Places the boss and lets it fall when consumed, but only while the player is still alive.
 */
using UnityEngine;
using System;

public class BossEmptyConsumer : FunctionalConsumer {

	public override void consume (Player pl, Environment env, CellDirection dir)	
	{
		if (pl.isAlive ()) {
			env.placeBossAndFall (pl);
		}
	}
}
