/*
 * Owns the single visual cell shown for a cell's content and forwards neighbour, dig, destroy and
 * consume events to it. init stores the back type and top-row flag and spawns the visual cell for
 * zero digs. Subclasses choose the prefab for each dig count through getVisualizerPrefab. clear
 * returns the visual cell to the Visualizers pool and leaves currentCell null, so the forwarding
 * methods expect init to have run since then.
 */
using UnityEngine;
using PathologicalGames;

public abstract class VisualizerManager : DiggableObject {

	protected static string visualizersPool = "Visualizers";

	protected int backType;
	protected VisualCell currentCell;
	protected bool topRow;

	public void init(int back, bool topR) {
		setBackType (back);
		this.topRow = topR;
		currentCell = spawnVisualizer (getVisualizerPrefab(0));
	}

	public override void onLeftNeighbour (Player pl, Environment env, CellDirection dir, Cell refCell)
	{
		base.onLeftNeighbour (pl, env, dir, refCell);
		currentCell.onLeftNeighbour (pl, env, dir, refCell);
	}

	public override void onEnterNeighbour (Player pl, Environment env, CellDirection dir, Cell refCell)
	{
		base.onEnterNeighbour (pl, env, dir, refCell);
		currentCell.onEnterNeighbour (pl, env, dir, refCell);
	}

	/// <summary>
	/// Spawned visual cells are parented here at the local origin and initialised with the stored
	/// backType and topRow, so both must be set before spawning, as init does.
	/// </summary>
	protected VisualCell spawnVisualizer(Transform tr) {
		Transform res = PoolManager.Pools[visualizersPool].Spawn (tr);
		VisualCell ret = res.gameObject.GetComponent <VisualCell>();

		res.transform.parent = this.transform;
		res.transform.localPosition = new Vector3 (0, 0, 0);
		ret.init (backType, topRow);
		return ret;
	}
	protected abstract Transform getVisualizerPrefab(int digs);


	public void setCell(Cell cl) {
		currentCell.setCell (cl);
	}

	/// <summary>
	/// Clears the visual cell before despawning it, and only when one exists, so repeated calls do
	/// nothing more.
	/// </summary>
	public void clear()
	{
		if (currentCell != null) {
			currentCell.clear ();
			currentCell.transform.parent = PoolManager.Pools [visualizersPool].transform;
			PoolManager.Pools [visualizersPool].Despawn (currentCell.transform);
			currentCell = null;
		}
	}

	protected void setBackType(int type) {
		this.backType = type;
	}

	public int getBackType() {
		return backType;
	}

	public VisualCell getCurrentVisualCell() {
		return currentCell;
	}

	public override void onDigged(int done, Player pl, Environment env, CellDirection dir)
	{
		currentCell.onDigged (done, pl, env, dir);
	}

	public override void setDestroyed (Player pl, Environment env, CellDirection dir)
	{
		currentCell.setDestroyed (pl, env, dir);
	}

	public override void consume (Player pl, Environment env, CellDirection dir)
	{
		currentCell.consume (pl, env, dir);
	}
}
