/*
 * Builds a row of ground cells in which only the cell at the player's last row index may hold a
 * treasure. The odds fall as more of that treasure is owned.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureSequence : RowSequence
{
	public int treasureId;
	public TreasureContentFactory treasureFactory;
	public CellContentType treasureType = CellContentType.TREASURE;

	protected override List<CellContentType> getContentsList(int number,List<TerrainRow> prevRows)
	{
		GameEngine ge = GameEngine.instance;

		bool shouldPlace = ge.shouldPlaceTreasure(treasureId);
		int ownedNum = ge.getOwnedTreasuresNumber(treasureId);

		Environment env = ge.getCurrentEnvironment();
		int specialIndex = env.getPlayerLastRowCellIndex();

		List<CellContentType> contents = new List<CellContentType>();

		// Owning 0 gives 1; owning 9 gives 1/10^0.3, about 0.5.
		float probability = 1f / Mathf.Pow(ownedNum + 1,0.3f);


		for(int i = 0; i < number; i++)
		{
			if(i != specialIndex)
			{
				contents.Add(CellContentType.GROUND); 
				continue;
			}

			if(Random.value < probability && shouldPlace)
			{
				contents.Add(treasureType);
				// The factory records which treasure id was placed.
				setLastTreasureId(treasureId);
			}
			else
			{
				contents.Add(CellContentType.GROUND);
			}
				
		}

		return contents;
	}

	protected void setLastTreasureId(int id)
	{
		Debug.Log("Setting last treasure ID : " + id);
		treasureFactory.setLastTreasureId(id);
	}
}
