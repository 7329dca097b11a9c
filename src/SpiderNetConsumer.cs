/*
 * Imprisons the player in the entered direction unless their pickaxe type is PICK_SPIDER.
 */
using System;
using UnityEngine;

public class SpiderNetConsumer : FunctionalConsumer
{
    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        if (pl.getPickAxeType() != UpgradeItemType.PICK_SPIDER)
        {
            env.handleImprisoned(pl, dir);
        }
    }
}
