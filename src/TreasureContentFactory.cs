/*
 * A content factory that returns the treasure prefab whose TreasureConsumer id matches the last id
 * set, instead of cycling through prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = System.Random;

public class TreasureContentFactory : CellContentFactory
{
    protected int lastTreasureId = 0;

    protected Dictionary<int, CellContent> tresContents;

    /// <summary>
    /// Maps each non-null prefab by the treasureId on its functional consumer; two prefabs with the
    /// same id make Dictionary.Add throw.
    /// </summary>
    public override void init()
    {
        base.init();
        tresContents = new Dictionary<int, CellContent>();
        for (int j = 0; j < this.contentPrefabs.Length ; j++)
        {
            if (this.contentPrefabs[j] != null)
            {
                int w = this.contentPrefabs[j].functional.GetComponent<TreasureConsumer>().treasureId;
                tresContents.Add(w, this.contentPrefabs[j]);
            }
        }
    }

    /// <summary>
    /// Uses lastTreasureId, which is 0 until setLastTreasureId is called; an id with no prefab
    /// throws KeyNotFoundException.
    /// </summary>
    public override CellContent getContent()
    {
        Debug.Log("Getting content: " + lastTreasureId);
        return tresContents[lastTreasureId];
    }

    public void setLastTreasureId(int treasureId)
    {
        this.lastTreasureId = treasureId;
    }
}
