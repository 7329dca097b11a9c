/*
 * Base for dig-related objects: every hook is a no-op and leaving is always allowed. The only
 * state is a consumed flag.
 */
using UnityEngine;

public class DiggableObject : MonoBehaviour, Clearable, Consumable {
	/// <summary>
	/// Set by consume and reset by clear, so pooled objects start unconsumed; read through
	/// isConsumed.
	/// </summary>
	protected bool consumed;

	public virtual void clear()
	{
		consumed = false;
	}

	public bool isConsumed() {
		return consumed;
	}

	public virtual bool tryLeave(Player pl, Environment env, CellDirection dir)
	{
		return true;
	}

	public virtual void handleLeft(Player pl, Environment env, CellDirection dir)
	{
		return;
	}

	public virtual void setDestroyed(Player pl, Environment env, CellDirection dir)
	{
		return;
	}

	public virtual void consume(Player pl, Environment env, CellDirection dir)
	{
		consumed = true;
	}

	public virtual void onDigged(int doneDigs, Player pl, Environment env, CellDirection dir)
	{
		return;
	}

	public virtual void onEnterNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
	{
		return;
	}
	public virtual void onLeftNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
	{
		return;
	}
}
