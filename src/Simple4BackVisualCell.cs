/*
 * A visual cell with one pooled background chosen by type from backsPrefabs. init spawns it as a
 * child at the local origin with the prefab's rotation, and updateColor tints it. Both clear and
 * setVisited remove it.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class Simple4BackVisualCell : VisualCell
{
    public Transform[] backsPrefabs;
    protected Transform back;

    protected static string backsPool = "GroundBacks";

    public override void init(int type, bool topR)
    {
        base.init(type, topR);

        // A type beyond the prefab array leaves the cell without a back; with four prefabs, types
        // 0 to 3 get one.
        if (backsPrefabs.Length > type)
        {
            back = PoolManager.Pools[backsPool].Spawn (backsPrefabs [type]);
            back.rotation = backsPrefabs [type].transform.rotation;
            back.parent = this.transform;
            back.localPosition = Vector3.zero;
        }
    }

    public override void updateColor(Color cl)
    {
		base.updateColor (cl);
		if (this.back != null)
        {
			this.back.GetComponent<PackedSprite>().SetColor(cl);
        }
    }


    public override void clear()
    {
        base.clear();
        clearBack();
    }

	public override void setVisited(Player pl, Environment env, CellDirection dir, bool active)
	{
		base.setVisited(pl, env, dir, active);
        clearBack();
	}

    /// <summary>
    /// The null check means that calling clear after setVisited does not despawn the back twice.
    /// </summary>
    protected void clearBack()
    {
        if (this.back != null)
        {
            this.back.parent = PoolManager.Pools[backsPool].transform;
            PoolManager.Pools[backsPool].Despawn(back);
            this.back = null;
        }
    }
}
