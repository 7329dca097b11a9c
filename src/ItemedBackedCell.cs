/*
 * A backed visual cell that also carries a pooled inner item. The item is spawned at init under
 * this cell at itemPosition. Most events go to the base cell and then to the item, which can veto
 * leaving the cell and takes over destruction while it is active. Items return to the Items pool
 * through despawnItem, which avoids despawning one twice. detachItem drops an item from the cell
 * without despawning it, and clearItems sweeps up any items still active under the pool root.
 */
using System;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

public class ItemedBackedCell : Simple4BackVisualCell
{
    protected static string itemsPool = "Items";

    protected InnerItem item;
    public Transform itemPrefab;

    public Transform itemPosition;

    public override void init(int type, bool topR)
    {
        base.init(type, topR);

        Transform it = PoolManager.Pools [itemsPool].Spawn (itemPrefab);
        it.parent = transform;
        it.position = itemPosition.position;
        item = it.GetComponent <InnerItem> ();
        item.init(this);
    }

    public override bool tryLeave(Player pl, Environment env, CellDirection dir)
    {
        // The item decides only while it exists and is neither hidden nor destroyed; otherwise
        // leaving is allowed.
        if (this.item != null && !this.item.isHidden() && !this.item.isDestroyed())
        {
            return this.item.tryLeave(pl, env, dir);
        }
        return true;
    }

    public override void handleLeft(Player pl, Environment env, CellDirection dir)
    {
        base.handleLeft(pl, env, dir);
        if (this.item != null)
        {
            this.item.handleLeft(pl, env, dir);
        }
    }

    public override void onLeftNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
    {
        base.onLeftNeighbour(pl, env, dir, refCell);
        if (this.item != null)
        {
            item.onLeftNeighbour(pl, env, dir, refCell);
        }
    }

    public override void onEnterNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
    {
        base.onEnterNeighbour(pl, env, dir, refCell);
        if (this.item != null)
        {
            item.onEnterNeighbour(pl, env, dir, refCell);
        }
    } 

	/// <summary>
	/// With no item, or an inactive one, the cell is destroyed normally. Otherwise only the back is
	/// cleared, the outline is shown again in full, and the destroy call goes to the item.
	/// </summary>
	public override void setDestroyed(Player pl, Environment currentEnvironment, CellDirection dir)
	{
        if (this.item == null || !this.item.isActive())
		{
			base.setDestroyed(pl, currentEnvironment, dir);
		}
		else
		{
            base.clear();
            activateOutline(true);
            outline.showOutlines();
			updateOutline();
            showDig(pl, currentEnvironment, dir);
            this.item.setDestroyed(pl, currentEnvironment, dir);
        }
	}

    /// <summary>
    /// The item reacts before the base cell.
    /// </summary>
    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        if (this.item != null)
        {
            this.item.consume(pl, env, dir);
        }
        base.consume(pl, env, dir);
    }

	/// <summary>
	/// Moves the item under the pool root but leaves it spawned; once the reference is gone, clear
	/// will not despawn it.
	/// </summary>
	public void detachItem() {
		item.transform.parent = PoolManager.Pools[itemsPool].transform;
		item = null;
	}

	/// <summary>
	/// Clears the item, reparents it to the pool root, and despawns it only if the pool still lists
	/// it as spawned, so a second call leaves the pool unchanged.
	/// </summary>
	public static void despawnItem(InnerItem it) {
		it.clear ();
		it.transform.parent = PoolManager.Pools[itemsPool].transform;

        // when you dig before the pick dissapear the item is getting cleaned 2 times
        if (PoolManager.Pools[itemsPool].IsSpawned(it.transform)) {
            PoolManager.Pools[itemsPool].Despawn(it.transform);
        }
    }

    /// <summary>
    /// Despawns every active item found under the Items pool root, including items that were
    /// detached from their cells.
    /// </summary>
    public static void clearItems() {
        InnerItem[] itms = PoolManager.Pools[itemsPool].GetComponentsInChildren<InnerItem>();
        for (var l = 0 ; l <  itms.Length ; l++) {
            if (itms[l].gameObject.activeInHierarchy) {
                despawnItem(itms[l]);
            }
        }
    }

    public override void clear()
	{
		base.clear();

		if (this.item != null)
		{
			despawnItem(item);
			item = null;
		}
	}
}
