/*
 * Builds terrain cells from object pools. getCell looks up the factory for a content type, spawns
 * a pooled cell and a pooled content instance, and picks a background type from the neighbour on
 * the left or the row above. It then ties the content, row and world id together in the cell. init
 * must run first to fill the map from type to factory. The static Despawn methods return cells and
 * contents to their pools.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class CellProducer : MonoBehaviour
{

    public Transform cellPrefab;

	// these are references
    public CellContentFactory[] contents;

	protected static string cellsPool = "Cells";
	protected static string contentsPool = "CellContents";

	protected int worldId;
	protected Dictionary<CellContentType, CellContentFactory> contentsDict;

    /// <summary>
    /// Dictionary.Add throws if two factories share a content type; each factory's own init also
    /// runs here.
    /// </summary>
    public void init(int worldId)
    {
        this.worldId = worldId;
        contentsDict = new Dictionary<CellContentType, CellContentFactory>();
        for (int j = 0; j < contents.Length; j++)
        {
            contentsDict.Add(contents[j].contentType, contents[j]);
            contents[j].init();
        }
    }

	/// <summary>
	/// Reparents to the pool root before despawning so the object leaves the terrain hierarchy.
	/// </summary>
	public static void Despawn(Cell cell) {
		cell.transform.parent = PoolManager.Pools[cellsPool].transform;
		PoolManager.Pools[cellsPool].Despawn (cell.transform);
	}

	public static void Despawn(CellContent cont) {
		cont.transform.parent = PoolManager.Pools[contentsPool].transform;
		PoolManager.Pools[contentsPool].Despawn (cont.transform);
	}

    /// <summary>
    /// The factory gives a prefab, and spawnContent turns it into a pooled instance; the content
    /// counts as top row when there are no previous rows. An unknown content type throws
    /// KeyNotFoundException.
    /// </summary>
    public Cell getCell(CellContentType contentType, Cell prevCell, bool onLeft, List<TerrainRow> prevRows, TerrainRow row)
    {
        CellContent cellContent = contentsDict [contentType].getContent();

		Transform cellTransform = PoolManager.Pools [cellsPool].Spawn (cellPrefab);

        int type = determineType(prevCell, onLeft, prevRows);

        cellContent = spawnContent(cellContent.transform);
        cellContent.contentType = contentType;
        cellContent.init(type, prevRows.Count == 0);

        Cell cell = cellTransform.gameObject.GetComponent<Cell>();
        cell.init(cellContent, row, worldId);

		return cell;
    }


    // these are prefabs
	public static CellContent spawnContent(Transform prefab) {
		Transform instatiated = PoolManager.Pools[contentsPool].Spawn (prefab);
		return instatiated.gameObject.GetComponent <CellContent> () ;
	}



    /// <summary>
    /// Back types are indices 0 to 3 into the mapping tables. A left neighbour wins, so back type 0
    /// maps to 3. Otherwise the first cell of the row above is used: back type 2 gives 3 when
    /// onLeft and 0 otherwise. The very first cell gets 1.
    /// </summary>
    protected int determineType(Cell prevCell, bool onLeft, List<TerrainRow> prevRows)
    {
        if (prevCell != null)
        {
            return typeMappingLeft[prevCell.getBackType()];
        }

        if (prevRows.Count > 0)
        {
            TerrainRow above = prevRows[prevRows.Count - 1];
            if (onLeft)
            {
                return typeMappingTopRight[above.getCell(0).getBackType()];
            }
            else
            {
                return typeMappingTopLeft[above.getCell(0).getBackType()];
            }
        }
        return 1;
    }

    protected static int[] typeMappingLeft = { 3, 2, 1, 0};
    protected static int[] typeMappingTopRight = { 1, 0, 3, 2 };
    protected static int[] typeMappingTopLeft = { 2, 3, 0, 1 };

}
