/*
 * For each ENEMY cell in the new rows, gathers that cell plus the unbroken EMPTY cells on either
 * side, instantiates an enemy under the current environment and hands it those cells and the
 * camera's top-left corner.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns an enemy from the factory on every new ENEMY cell; it patrols the cave cells of its row.
/// </summary>
public class CaveEnemyPostprocessor : RowPostprocessor
{
	public EnemyContentFactory enemyFactory;

	public override void postprocess(List<TerrainRow> newRows, List<TerrainRow> prevRows)
	{
		GameEngine ge = GameEngine.instance;
		foreach(TerrainRow row in newRows)
		{
			for(int i = 0; i < row.getCellsNumber(); i++)
			{
				if(row.getCell(i).getContent().contentType != CellContentType.ENEMY)
					continue;
				int first = i, last = i;
				// The run widens only across EMPTY cells, so cells EMPTY, EMPTY, ENEMY, GROUND
				// give first 0 and last 2.
				while(first > 0 && row.getCell(first - 1).getContent().contentType == CellContentType.EMPTY)
					first--;
				while(last < row.getCellsNumber() - 1 && row.getCell(last + 1).getContent().contentType == CellContentType.EMPTY)
					last++;
				List<Cell> dests = new List<Cell>();
				for(int j = first; j <= last; j++)
					dests.Add(row.getCell(j));
				// Row number picks the prefab cyclically: row 7 with three enemies uses
				// enemies[1].
				CaveEnemy enemy = Instantiate(enemyFactory.enemies[row.getRowNumber() % enemyFactory.enemies.Length], ge.getCurrentEnvironment().transform);
				enemy.init(dests, ge.followCamera.topLeft);
			}
		}
	}
}
