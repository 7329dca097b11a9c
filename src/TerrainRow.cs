/*
 * One row of terrain cells. init asks a CellProducer for one cell per content type and lays the
 * cells out left to right. It also gives the row a score number based on the parent World's start
 * score. The row later links its cells to the next row, tints them by distance, toggles
 * equal-level outlines and despawns them on clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainRow : MonoBehaviour,Clearable
{

	protected List<Cell> cells;
	protected bool left;

	public Transform firstCellPosition;

	// lighting
	protected float maxFactor = 5f;
	protected Color maxColor = new Color(0.5f,0.5f,0.5f,1f);

	// cell ind in the list of rows; number = the score
	protected int rowIndex;
	protected int rowNumber;

	public void init(List<CellContentType> conts, bool isleft,List<TerrainRow> prevRows,CellProducer cellProducer,int rowInd)
	{
		cells = new List<Cell>();
		left = isleft;
		rowIndex = rowInd;
		// The row number is the score, e.g. row index 5 in a world starting at 100 is number 105.
		rowNumber = rowIndex + cellProducer.GetComponentInParent<World>().worldStartScore;

		Vector3 cellPosition = firstCellPosition.localPosition;

		for(int i = 0; i < conts.Count;i++)
		{
			// The producer gets the cell placed just before, or null for the first cell.
			Cell previousCell = cells.Count > 0 ? cells[i - 1] : null;

			Cell newCell = cellProducer.getCell(conts[i],previousCell,left,prevRows,this);

			cells.Add(newCell);
			newCell.transform.parent = transform;
			newCell.transform.localPosition = cellPosition;

			// Each next cell starts where this one ends, using that cell's own width.
			cellPosition += newCell.getWidth() * Vector3.right;
		}
	}
		
	public int getRowIndex()
	{
		return rowIndex;
	}

	public int getRowNumber()
	{
		return rowNumber;
	}

	public bool isLeft()
	{
		return left;
	}

	public int getCellIndex(Cell cl)
	{
		return cells.IndexOf(cl);
	}

	public void updateLighting(Vector3 position)
	{
		// At 2.5 units away the factor is 0.5, which gives grey 0.75. From 5 units on, Lerp clamps
		// the colour to maxColor.
		float lightFactor = Mathf.Abs(position.y - transform.position.y);

		lightFactor /= maxFactor;

		Color toSetColor = Color.Lerp(Color.white,maxColor,lightFactor);

		for(int i = 0; i < cells.Count;i++)
		{
			cells[i].getVisual().updateColor(toSetColor);
		}
	}


	public void clear()
	{
		clearCells();

		// The cells are cleared and the list emptied before the row goes back to RowsProducer.
		RowsProducer.Despawn(this);
	}

	protected void clearCells()
	{
		for(int i = 0; i < getCellsNumber(); i++)
		{
			cells[i].clear();
		}

		cells.Clear();
	}

	public Cell getCell(int index)
	{
		return cells[index];
	}

	public int getCellsNumber()
	{
		return cells.Count;
	}

	public void setDestroyed(Player pl,Environment env)
	{
		for(int i = 0; i < getCellsNumber(); i++)
		{
			cells[i].setDestroyed(pl,env,CellDirection.BOTTOM_LEFT);
		}
	}
		
	public void showEquelLevel()
	{
		for(int i = 0; i < getCellsNumber(); i++)
		{
			// Only cells with full bottom neighbours, an active visualizer and a current visual
			// cell get the outline.
			if(cells[i].hasBottomNeighboursFull())
			{
				if(cells[i].getContent().vizualizer.gameObject.activeInHierarchy)
				{
					if(cells[i].getContent().vizualizer.getCurrentVisualCell() != null)
						cells[i].getContent().vizualizer.getCurrentVisualCell().showEqualOutline();
				}
			}
		}
	}

	public void hideEquelLevel()
	{
		for(int i = 0; i < getCellsNumber(); i++)
		{
			if(cells[i].getContent().vizualizer.gameObject.activeInHierarchy)
			{
				if(cells[i].getContent().vizualizer.getCurrentVisualCell() != null)
					cells[i].getContent().vizualizer.getCurrentVisualCell().hideEqualOutline();
			}
		}
	}

	public Cell getNearestCell(Vector3 position)
	{
		float mindist = float.PositiveInfinity;
		// Needs at least one cell. On a tie the earlier cell stays, since only a strictly smaller
		// distance replaces it.
		Cell nearestCell = cells[0];

		for(int i = 0; i < cells.Count; i++)
		{
			float dist = Vector3.Distance(position,getCell(i).transform.position);

			if(dist < mindist)
			{
				mindist = dist;
				nearestCell = getCell(i);
			}
		}

		return nearestCell;
	}

	public bool containsCell(Cell cl)
	{
		return cells.Contains(cl);
	}


	public void connectNextRow(TerrainRow nextRow)
	{
		// For a left-shifted next row, cell i has next cell i below-left and i+1 below-right. Each
		// link is set from both sides, and the next row needs at least as many cells as this one.
		if(nextRow.isLeft())
		{
			for(int i = 0; i < getCellsNumber(); i++)
			{
				cells[i].setNeighbour(CellDirection.BOTTOM_LEFT,nextRow.getCell(i));
				nextRow.getCell(i).setNeighbour(CellDirection.TOP_RIGHT,cells[i]);

				if(i < getCellsNumber() - 1)
				{
					cells[i].setNeighbour(CellDirection.BOTTOM_RIGHT,nextRow.getCell(i + 1));
				}

				if(i > 0)
				{
					nextRow.getCell(i).setNeighbour(CellDirection.TOP_LEFT,cells[i - 1]);
				}
			}

		}
		else
		{
			// For a right-shifted next row, next cell i is below-right and i-1 is below-left.
			for(int i = 0; i < getCellsNumber(); i++)
			{
				cells[i].setNeighbour(CellDirection.BOTTOM_RIGHT,nextRow.getCell(i));
				nextRow.getCell(i).setNeighbour(CellDirection.TOP_LEFT,cells[i]);

				if(i > 0)
				{
					cells[i].setNeighbour(CellDirection.BOTTOM_LEFT,nextRow.getCell(i - 1));
				}

				if(i < getCellsNumber() - 1)
				{
					nextRow.getCell(i).setNeighbour(CellDirection.TOP_RIGHT,cells[i + 1]);
				}
			}
		}
	}

}
