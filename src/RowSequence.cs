using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Produces toGenerate rows; each row is built by the RowsProducer, placed half a cell below the
/// row above and shifted to the left or right, and linked to it.
/// </summary>
public abstract class RowSequence : MonoBehaviour
{
	public int toGenerate = 10;

	protected int generatedRows;

	public virtual void init()
	{
		generatedRows = 0;
	}

	public bool hasFinished()
	{
		return generatedRows >= toGenerate;
	}

	public int skipRows(int num)
	{
		int skipped = Mathf.Max(0, Mathf.Min(num, toGenerate - generatedRows));
		generatedRows += skipped;
		return skipped;
	}

	protected abstract List<CellContentType> getContentsList(int number, List<TerrainRow> prevRows);

	/// <summary>
	/// Rows alternate sides starting with onLeft; the first row of an empty terrain sits at
	/// initialPos. A finished sequence starts over, since the empty and top sequences are never
	/// initialised by the generator.
	/// </summary>
	public List<TerrainRow> getNextRows(RowsProducer producer, int desiredRows, bool onLeft, Vector3 initialPos, List<TerrainRow> prevRows, int generated)
	{
		if(hasFinished())
			init();
		List<TerrainRow> rows = new List<TerrainRow>();
		List<TerrainRow> all = new List<TerrainRow>(prevRows);
		while(rows.Count < desiredRows && !hasFinished())
		{
			TerrainRow row = producer.getRow(getContentsList(producer.getCellsNumber(), all), onLeft, all, generated + rows.Count);
			Vector3 pos = initialPos;
			if(all.Count > 0)
			{
				TerrainRow above = all[all.Count - 1];
				float half = above.getCell(0).getWidth() / 2f;
				pos = above.transform.position + new Vector3(onLeft ? -half : half, -half, 0);
			}
			row.transform.position = pos;
			if(all.Count > 0)
				all[all.Count - 1].connectNextRow(row);
			rows.Add(row);
			all.Add(row);
			generatedRows++;
			onLeft = !onLeft;
		}
		return rows;
	}
}
