/*
 * The gameplay effect of treasure content. While enabled, its transform is tracked by the game
 * engine. Consuming it reports treasureId to the environment and stops the tracking, and disabling
 * it also stops the tracking.
 */
using System;
using UnityEngine;

public class TreasureConsumer : FunctionalConsumer
{
    public int treasureId;

    private void OnEnable()
    {
        Debug.Log("Enabling treasure " + Time.time);
        GameEngine.instance.handleTreasuereTracking(this.transform);
    }

    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        env.treasureConsumed(this.treasureId);
        GameEngine.instance.guiController.inGameScreen.removeTrackedTreasure(this.transform);
    }

    private void OnDisable()
    {
        GameEngine.instance.guiController.inGameScreen.removeTrackedTreasure(this.transform);
    }
}
