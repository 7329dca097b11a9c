/*
 * Builds terrain rows for RowSequence.getNextRows: init must run first, storing the cell count
 * that callers size their content lists by and preparing the CellProducer for the world; getRow
 * then spawns a pooled row and fills it, and Despawn returns one to the pool.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// Spawns rows from the "Rows" pool and fills them through the CellProducer.
/// </summary>
public class RowsProducer : MonoBehaviour
{
	public Transform rowPrefab;
	public CellProducer cellProducer;

	protected static string rowsPool = "Rows";

	protected int cellsNumber;

	public void init(int cellsNumber, int worldId)
	{
		this.cellsNumber = cellsNumber;
		cellProducer.init(worldId);
	}

	public int getCellsNumber()
	{
		return cellsNumber;
	}

	public TerrainRow getRow(List<CellContentType> conts, bool left, List<TerrainRow> prevRows, int rowInd)
	{
		TerrainRow row = PoolManager.Pools[rowsPool].Spawn(rowPrefab).GetComponent<TerrainRow>();
		row.init(conts, left, prevRows, cellProducer, rowInd);
		return row;
	}

	public static void Despawn(TerrainRow row)
	{
		row.transform.parent = PoolManager.Pools[rowsPool].transform;
		PoolManager.Pools[rowsPool].Despawn(row.transform);
	}
}
