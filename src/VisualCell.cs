using UnityEngine;

/// <summary>
/// The look of one cell content: an intact cell shows nothing of its outline; entering it spawns
/// walls on every side but the entry, walls toward cleared neighbours are removed, and the bottom
/// part marks the cell the player stands in.
/// </summary>
public class VisualCell : DiggableObject
{
	public CellOutline outline;
	// Optional dig effect.
	public Dissapirable dissapirable;

	public float specialProbability = 0.3f;
	public int specialMin = 1;
	public int specialDiff = 2;

	protected Cell cell;

	public virtual void init(int type, bool topR)
	{
		outline.init(topR);
		activateOutline(true);
	}

	public virtual void setCell(Cell cl)
	{
		cell = cl;
	}

	public Cell getCell()
	{
		return cell;
	}

	public virtual void updateColor(Color cl)
	{
		outline.updateColor(cl);
	}

	/// <summary>
	/// dir is the side the cell was entered from; active marks the player standing in it.
	/// </summary>
	public virtual void setVisited(Player pl, Environment env, CellDirection dir, bool active)
	{
		outline.setEnteredFrom(active, dir);
	}

	/// <summary>
	/// dir is the move direction, so the cell is entered through the opposite side.
	/// </summary>
	public override void consume(Player pl, Environment env, CellDirection dir)
	{
		base.consume(pl, env, dir);
		activateOutline(true);
		setVisited(pl, env, Cell.getOppositeDirection(dir), true);
		updateOutline();
		outline.spawnSpecial(true, specialProbability, specialMin, specialDiff);
		showDig(pl, env, dir);
	}

	public override void onDigged(int doneDigs, Player pl, Environment env, CellDirection dir)
	{
		showDig(pl, env, dir);
	}

	/// <summary>
	/// A visited cell opens the wall toward the neighbour that was just entered.
	/// </summary>
	public override void onEnterNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
	{
		if(isConsumed())
			clearOutline(dir);
	}

	public override void handleLeft(Player pl, Environment env, CellDirection dir)
	{
		outline.hideBottom();
	}

	/// <summary>
	/// A destroyed cell is left empty: back, outline and items go.
	/// </summary>
	public override void setDestroyed(Player pl, Environment env, CellDirection dir)
	{
		clear();
		showDig(pl, env, dir);
	}

	public override void clear()
	{
		base.clear();
		outline.clear();
		activateOutline(false);
		if(dissapirable != null)
			dissapirable.clear();
	}

	public void clearOutline(CellDirection dir)
	{
		outline.clearOutline(dir);
	}

	/// <summary>
	/// The level marker of a crumbled row is the bottom part.
	/// </summary>
	public void showEqualOutline()
	{
		activateOutline(true);
		if(outline.activePart.isCleared())
			outline.activateBottom();
	}

	public void hideEqualOutline()
	{
		outline.hideBottom();
	}

	protected void activateOutline(bool b)
	{
		outline.gameObject.SetActive(b);
	}

	/// <summary>
	/// Walls facing a neighbour that shows no outline are removed; the bottom part needs both
	/// bottom walls.
	/// </summary>
	protected void updateOutline()
	{
		if(cell == null)
			return;
		for(int i = 0; i < 4; i++)
		{
			Cell n = cell.getNeightbour((CellDirection)i);
			if(n != null && (!n.hasContent() || n.getContent().shouldHideOutline()))
				outline.clearInDir((CellDirection)i);
		}
		if(outline.outlineParts[(int)CellDirection.DOWN].isCleared() || outline.outlineParts[(int)CellDirection.LEFT].isCleared())
			outline.hideBottom();
	}

	protected void showDig(Player pl, Environment env, CellDirection dir)
	{
		if(dissapirable != null)
			dissapirable.consume(pl, env, dir);
	}
}
