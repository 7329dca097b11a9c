/*
 * Fills each row of a cave section with cell types. Cells claimed by any CaveData become empty or
 * enemy cells, and the other cells take a random type from the base sequence.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaveSequence : SimpleRowSequence
{
	public CaveData[] caveData;

	protected bool cavesInited;

	public override void init()
	{
		base.init();
		cavesInited = false;
	}

	protected override List<CellContentType> getContentsList(int number,List<TerrainRow> prevRows)
	{
		List<CellContentType> returned = new List<CellContentType>();

		TerrainRow prevRow = prevRows[prevRows.Count - 1];

		// Caves are placed once, on the first row built after init, spread evenly across the row.
		if(!cavesInited)
		{
			// For example, 10 cells and 2 caves give a step of 3, so the caves start near columns
			// 3 and 6 of the next row.
			int step = number / (caveData.Length + 1) ; 
			int pos = step;

			for(int i = 0; i < caveData.Length; i++)
			{
				caveData[i].init(pos,prevRow.getRowIndex() + 1);
				pos += step;
			}

			cavesInited = true;
		}

		for(int i = 0; i < number; i++)
		{
			bool specialSequence = false;
			CellContentType type = CellContentType.EMPTY;

			bool enemySpawn = false;

			// Every cave is asked about every cell, so each advances its own per-row state even
			// when another cave already claimed that cell.
			for(int jj = 0; jj < caveData.Length; jj++)
			{
				int rowInd = prevRow.getRowIndex() + 1;

				if(caveData[jj].checkSpawnEmpty(i,rowInd,out enemySpawn))
				{
					if(enemySpawn)
					{
						Debug.Log("Will spawn ENEMY");
						type = CellContentType.ENEMY;
					}


					specialSequence = true;
				}
			}

			if(!specialSequence)
			{
				type = getRandomType();

				// A cell right after a killing cell is forced to ground, so two killing cells
				// never sit side by side.
				if(i > 0 && isKillingType(returned[returned.Count - 1]))
					type = CellContentType.GROUND;
			}
				

			returned.Add(type);
		}

		return returned;
	}

	protected List<CaveData> getCavesNotStarted()
	{
		List<CaveData> returned = new List<CaveData>();

		for(int i = 0; i < caveData.Length; i++)
		{
			if(!caveData[i].isActive() && !caveData[i].isFinished())
				returned.Add(caveData[i]);
		}

		return returned;
	}
}
