/*
 * Adds its energyValue, 1 by default, to the player's energy through the environment when
 * consumed.
 */
using UnityEngine;

public class EnergyConsumer : FunctionalConsumer {

    public float energyValue = 1;

    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        env.increaseEnergy(pl, energyValue);
    }
}
