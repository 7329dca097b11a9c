using UnityEngine;

/// <summary>
/// An object held by an ItemedBackedCell. model holds what is seen and touched (a collider on
/// layer 14 kills the player); hiding switches it off but keeps this component findable.
/// </summary>
public class InnerItem : DiggableObject
{
	public GameObject model;

	protected ItemedBackedCell cell;
	protected bool active;
	protected bool destroyed;
	protected bool hidden;

	public virtual void init(ItemedBackedCell cl)
	{
		cell = cl;
		active = false;
		destroyed = false;
		setHidden(false);
	}

	public bool isActive()
	{
		return active;
	}

	public bool isDestroyed()
	{
		return destroyed;
	}

	public bool isHidden()
	{
		return hidden;
	}

	protected void setHidden(bool h)
	{
		hidden = h;
		model.SetActive(!h);
	}

	public virtual void handleDestroyed()
	{
		destroyed = true;
		active = false;
		setHidden(true);
	}

	/// <summary>
	/// An item that crashed the player's cell helmet stops sparing him once he leaves it.
	/// </summary>
	public override void handleLeft(Player pl, Environment env, CellDirection dir)
	{
		if(pl.getInnerItem() == this)
			pl.clearHelmetCrashItem();
	}

	public override void clear()
	{
		base.clear();
		active = false;
		destroyed = false;
		cell = null;
	}
}
