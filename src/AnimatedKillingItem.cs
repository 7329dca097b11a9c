using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A stone that comes loose when the player enters a cell below it: after fallDelay it falls
/// into that cell and on down through cleared cells, with killCollider (layer 14) switched on,
/// and crumbles where nothing is left to fall into.
/// </summary>
public class AnimatedKillingItem : InnerItem
{
	public GameObject killCollider;
	public float fallDelay = 0.5f;
	public float fallSpeed = 4f;

	protected Cell target;
	protected Vector3 offset;
	protected float delay;

	public override void init(ItemedBackedCell cl)
	{
		base.init(cl);
		killCollider.SetActive(false);
		target = null;
	}

	public override void onEnterNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
	{
		if(!active && !destroyed && (dir == CellDirection.BOTTOM_LEFT || dir == CellDirection.BOTTOM_RIGHT))
			startFalling(refCell);
	}

	/// <summary>
	/// The stone leaves its cell at once, so it outlives it and is found under the "Items" pool.
	/// </summary>
	protected void startFalling(Cell first)
	{
		active = true;
		target = first;
		offset = transform.position - cell.getCell().transform.position;
		delay = fallDelay;
		cell.detachItem();
		cell = null;
	}

	void Update()
	{
		if(!active || target == null)
			return;
		if(delay > 0)
		{
			delay -= Time.deltaTime;
			return;
		}
		killCollider.SetActive(true);
		Vector3 dest = target.transform.position + offset;
		transform.position = Vector3.MoveTowards(transform.position, dest, fallSpeed * Time.deltaTime);
		if(transform.position == dest)
		{
			List<CellDirection> dirs = target.getFallDirections();
			if(dirs.Count > 0)
				target = target.getNeightbour(dirs[0]);
			else
				handleDestroyed();
		}
	}

	public override void handleDestroyed()
	{
		base.handleDestroyed();
		target = null;
		killCollider.SetActive(false);
		if(cell == null)
			ItemedBackedCell.despawnItem(this);
	}

	public override void clear()
	{
		base.clear();
		target = null;
		killCollider.SetActive(false);
	}
}
