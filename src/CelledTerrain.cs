/*
 * Holds the live terrain rows in order, oldest first, and removes the first row once it has moved
 * above a removal line. That line is the top of the view plus a margin, or a tracked transform
 * plus the margin if that is higher. It also finds cells for placement: the closest cell in the
 * last row to an x value, and the cell nearest a point offset by half a cell. init must be called
 * before addRows, since it creates the row list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CelledTerrain:MonoBehaviour
{
    private List<TerrainRow> rows;

    protected Transform topLeft;

    protected Transform bottomRight;

    protected Transform removeTransform;

    /// <summary>
    /// Extra distance above the removal reference a row must pass before it is cleared.
    /// </summary>
    protected float despawnMargin=1;

    protected float remY;

    /// <summary>
    /// While true, Update removes no rows.
    /// </summary>
    protected bool locked;
    
    public void init(Transform tl,Transform br)
    {
        rows=new List<TerrainRow>();
        topLeft=tl;
        bottomRight=br;
    }

    public void setLocked(bool lc)
    {
        locked=lc;
    }

    public void setRemoveTransform(Transform tr)
    {
        removeTransform=tr;
    }

    /// <summary>
    /// New rows are appended after existing ones and parented under this terrain, so index 0 stays
    /// the oldest row.
    /// </summary>
    public void addRows(List<TerrainRow> r)
    {
        rows.AddRange(r);
        for(int i=0;i<r.Count;i++)
        {
            r[i].transform.parent=transform;
        }
    }

    public void clear()
    {
        for(int i=0;i<rows.Count;i++)
        {
            rows[i].clear();
        }
        rows.Clear();
    }

    public List<TerrainRow> getRows()
    {
        return rows;
    }

    protected void checkClear()
    {
        // At most one row is removed per frame, and only rows[0] is checked, so rows further down
        // wait their turn.
        if(rows.Count>0)
        {
            if(rows[0].transform.position.y>getRemoveY())
            {
                TerrainRow rw=rows[0];
                rows.RemoveAt(0);
                rw.clear();
            }
        }
    }

    protected float getRemoveY()
    {
        // Example: topLeft at y 10 and removeTransform at y 12 give max(13, 11) = 13, so a row is
        // removed once its y passes 13.
        remY=topLeft.position.y+despawnMargin;
        if(removeTransform!=null)
            remY=Mathf.Max(removeTransform.position.y+despawnMargin,remY);
        return remY;
    }

    public void updateLighting(Transform tr)
    {
        for(int i=0;i<rows.Count;i++)
        {
            rows[i].updateLighting(tr.position);
        }
    }

    void Update()
    {
        if(!locked)
            checkClear();
    }

    public TerrainRow getLastRow()
    {
        return rows[rows.Count-1];
    }

    /// <summary>
    /// Linear scan over the last row by horizontal distance; a strict comparison keeps the earlier
    /// cell on ties, and the result is that cell's index in the row.
    /// </summary>
    public int getNearestLastRowCellForX(float x)
    {
        float dx=0;
        float minDx=float.PositiveInfinity;
        TerrainRow row=rows[rows.Count-1];
        Cell selectedCell=row.getCell(0);
        for(int i = 0; i < row.getCellsNumber(); i++)
        {
            dx=Mathf.Abs(x-row.getCell(i).transform.position.x);
            if(dx<minDx)
            {
                minDx=dx;
                selectedCell=row.getCell(i);
            }
        }
        return row.getCellIndex(selectedCell);
    }

    /// <summary>
    /// Searches every cell of every row by 3D distance, using the first row's first cell for the
    /// half-width.
    /// </summary>
    public Cell getInitialCell(Vector3 position,CellDirection dir)
    {
        float minDist=float.PositiveInfinity;
        TerrainRow firstRow=rows[0];
        Cell nearestCell=firstRow.getCell(0);
        float w=nearestCell.getWidth()/2;
        // BOTTOM_LEFT shifts the search point down and left by half a cell, and any other
        // direction shifts it down and right; with width 2 and position (0,0), BOTTOM_LEFT gives
        // (-1,-1).
        Vector3 cPos=position+(dir==CellDirection.BOTTOM_LEFT?new Vector3(-w,-w,0):new Vector3(w,-w,0));
        float dist=0;
        for(int i=0;i<rows.Count;i++)
        {
            for(int j=0;j<rows[i].getCellsNumber();j++)
            {
                dist=Vector3.Distance(cPos,rows[i].getCell(j).transform.position);
                if(dist<minDist)
                {
                    minDist=dist;
                    nearestCell=rows[i].getCell(j);
                }
            }
        }

        return nearestCell;
    }
}
