/*
 * Tells the environment that the player has landed on the boss when this content is consumed.
 */
using UnityEngine;

public class BossTopConsumer : FunctionalConsumer {

	public override void consume (Player pl, Environment env, CellDirection dir)
	{
		env.handlePlayerBossLanded (pl);
	}
}
