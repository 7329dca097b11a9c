using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hook run by TerrainGenerator on every batch of new rows; prevRows are the rows already there.
/// </summary>
public abstract class RowPostprocessor : MonoBehaviour
{
	public abstract void postprocess(List<TerrainRow> newRows, List<TerrainRow> prevRows);
}
