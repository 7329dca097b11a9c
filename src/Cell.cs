/*
 * A grid cell in a diamond-shaped terrain that holds one content object, a pooled background
 * sprite and links to up to four diagonal neighbours. Most gameplay calls (dig, leave, destroy,
 * consume) are handed to the content. Consuming a cell then tells each unconsumed neighbour that a
 * neighbour was entered, and leaving it tells them it was left. Straight up, down, left and right
 * cells are found by chaining two diagonal links. clear returns the background and the cell to
 * their pools and drops every link, so init must run again before the cell is reused.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Cell:DiggableObject
{
    /// <summary>
    /// Indexed by the integer value of a CellDirection; each entry is the reverse direction, so a
    /// neighbour reached through dir sees this cell through oppositeMapping[dir].
    /// </summary>
    protected static CellDirection[] oppositeMapping=new CellDirection[]{CellDirection.BOTTOM_RIGHT,CellDirection.BOTTOM_LEFT,CellDirection.TOP_LEFT,CellDirection.TOP_RIGHT};

    protected CellContent content;

    public Transform contentPosition;

    public Transform rightCorner;

    public Transform topCorner;

    protected int rowIndex;

    protected TerrainRow row;

    /// <summary>
    /// One slot per diagonal direction, indexed by (int)CellDirection; a null slot means there is
    /// no neighbour on that side.
    /// </summary>
    protected Cell[] neigbours=new Cell[4];

    public GameObject[] backs;

    protected Transform currentBack;

    /// <summary>
    /// The background sits half a unit behind the cell on z and is turned 45 degrees, which makes a
    /// square sprite read as a diamond.
    /// </summary>
    protected static Vector3 backLoc=new Vector3(0,0,0.5f);

    protected static Quaternion backRot=Quaternion.Euler(0,0,45);

    protected string cellBacksPool="CellBacks";

    /// <summary>
    /// Reparents the content under this cell at contentPosition's local offset and gives it a
    /// back-reference before the background is spawned; worldId must be a valid index into backs.
    /// </summary>
    public void init(CellContent cont,TerrainRow rw,int worldId)
    {
        row=rw;
        content=cont;
        content.transform.parent=transform;
        content.transform.localPosition=contentPosition.localPosition;
        content.setCell(this);
        setBack(worldId);
    }

    protected void setBack(int wid)
    {
        // The pool is looked up by name in PoolManager, and the prefab for the current world is
        // spawned from it.
        currentBack= PathologicalGames.PoolManager.Pools[cellBacksPool].Spawn(backs[wid].transform);
        currentBack.transform.rotation=backRot;
        currentBack.transform.parent=transform;
        currentBack.transform.localPosition=backLoc;
    }

    public CellContent getContent()
    {
        return content;
    }

    public VisualCell getVisual()
    {
        return content.vizualizer.getCurrentVisualCell();
    }

    public TerrainRow getRow()
    {
        return row;
    }

    public int getRowNumber()
    {
        return row.getRowNumber();
    }

    /// <summary>
    /// Every call below that reaches content without a null check (tryLeave, tryDig, getBackType,
    /// clearOutline and the neighbour callbacks) needs init to have run and clear not to have run
    /// yet.
    /// </summary>
    public override bool tryLeave(Player pl,Environment env,CellDirection dir)
    {
        return content.tryLeave(pl,env,dir);
    }

    public bool hasContent()
    {
        return content!=null;
    }

    public override void setDestroyed(Player pl,Environment env,CellDirection dir)
    {
        if(content!=null)
            content.setDestroyed(pl,env,dir);
    }

    /// <summary>
    /// Tears down in order: background back to its pool, base state, neighbour links, content, and
    /// finally the cell itself.
    /// </summary>
    public override void clear()
    {
        if(currentBack!=null)
        {
            // The background is moved under the pool's transform before Despawn so it no longer
            // travels with this cell once the cell is despawned too.
            currentBack.transform.parent=PathologicalGames.PoolManager.Pools[cellBacksPool].transform;
            PathologicalGames.PoolManager.Pools[cellBacksPool].Despawn(currentBack);
            currentBack=null;
        }
        base.clear();
        for(int i=0;i<neigbours.Length;i++)
        {
            neigbours[i]=null;
        }
        if(content!=null)
        {
            content.clear();
            content=null;
        }
        // After this call the cell belongs to CellProducer's pool and must not be used again until
        // it is re-initialised.
        CellProducer.Despawn(this);
    }

    /// <summary>
    /// A cell with no content counts as cleared, just like one whose content reports cleared.
    /// </summary>
    public bool isCleared()
    {
        return content==null || content.isCleared();
    }

    public bool tryDig(CellDirection dir,Player pl,Environment env)
    {
        return content.tryDig(dir,pl,env);
    }

    public void setNeighbour(CellDirection dir,Cell cell)
    {
        neigbours[(int)dir]=cell;
    }

    public Cell getNeightbour(CellDirection dir)
    {
        return neigbours[(int)dir];
    }

    /// <summary>
    /// True only when both bottom neighbours exist and still hold uncleared content; a missing
    /// neighbour on either side gives false.
    /// </summary>
    public bool hasBottomNeighboursFull()
    {
        Cell left=getNeightbour(CellDirection.BOTTOM_LEFT);
        Cell right=getNeightbour(CellDirection.BOTTOM_RIGHT);
        return left!=null && !left.isCleared() && right!=null && !right.isCleared();
    }

    /// <summary>
    /// Down-left and then down-right lands on the cell straight below; null if the first step has
    /// no neighbour, and the second step may return null as well.
    /// </summary>
    public Cell getBottomCell()
    {
        if(getNeightbour(CellDirection.BOTTOM_LEFT)==null)
            return null;
        return getNeightbour(CellDirection.BOTTOM_LEFT).getNeightbour(CellDirection.BOTTOM_RIGHT);
    }

    public Cell getTopCell()
    {
        if(getNeightbour(CellDirection.TOP_LEFT)==null)
            return null;
        return getNeightbour(CellDirection.TOP_LEFT).getNeightbour(CellDirection.TOP_RIGHT);
    }

    /// <summary>
    /// Down-left and then up-left reaches the cell straight to the left in the diamond layout.
    /// </summary>
    public Cell getLeftCell()
    {
        if(getNeightbour(CellDirection.BOTTOM_LEFT)==null)
            return null;
        return getNeightbour(CellDirection.BOTTOM_LEFT).getNeightbour(CellDirection.TOP_LEFT);
    }

    public Cell getRightCell()
    {
        if(getNeightbour(CellDirection.BOTTOM_RIGHT)==null)
            return null;
        return getNeightbour(CellDirection.BOTTOM_RIGHT).getNeightbour(CellDirection.TOP_RIGHT);
    }

   

    public int getBackType()
    {
        return content.getBackType();
    }

    public float getWidth()
    {
        // rightCorner sits at half the cell's width from its centre, so a corner at x 0.6 gives a
        // width of 1.2.
        return rightCorner.localPosition.x*2;
    }

    /// <summary>
    /// The content reacts first, then the neighbours are told this cell was entered, each with the
    /// direction seen from its own side.
    /// </summary>
    public override void consume(Player pl,Environment env,CellDirection enterDir)
    {
        if(content!=null)
            content.consume(pl,env,enterDir);
        activateNeighbours(pl,env);
    }

    /// <summary>
    /// Returns the bottom directions whose neighbour exists and is cleared, so an empty list means
    /// the player cannot fall from here.
    /// </summary>
    public List<CellDirection> getFallDirections()
    {
        List<CellDirection> dirs=new List<CellDirection>();
        // Only the bottom directions count as falling directions.
        for(int i=(int)CellDirection.BOTTOM_RIGHT;i<neigbours.Length;i++)
        {
            if(neigbours[i]!=null && neigbours[i].isCleared())
                dirs.Add((CellDirection)i);
        }
        return dirs;
    }

    /// <summary>
    /// Base handling runs before the content reacts, and content must be non-null here.
    /// </summary>
    public override void onEnterNeighbour(Player pl,Environment env,CellDirection dir,Cell refCell)
    {
        base.onEnterNeighbour(pl,env,dir,refCell);
        content.onEnterNeighbour(pl,env,dir,refCell);
    }

    public override void onLeftNeighbour(Player pl,Environment env,CellDirection dir,Cell refCell)
    {
        base.onLeftNeighbour(pl,env,dir,refCell);
        content.onLeftNeighbour(pl,env,dir,refCell);
    }

    public void clearOutline(CellDirection dir)
    {
        content.clearOutline(dir);
    }

    /// <summary>
    /// Neighbours that are already consumed get no notification; e.g. the neighbour at TOP_LEFT is
    /// called with the opposite direction from oppositeMapping.
    /// </summary>
    protected void activateNeighbours(Player pl,Environment env)
    {
        for(int i=0;i<neigbours.Length;i++)
        {
            if(neigbours[i]!=null && !neigbours[i].isConsumed())
            {
                CellDirection dir=getOppositeDirection((CellDirection)i);
                neigbours[i].onEnterNeighbour(pl,env,dir,this);
            }
        }
    }

    protected void notifyNeighboursLeft(Player pl,Environment env,CellDirection currentDir)
    {
        for(int i=0;i<neigbours.Length;i++)
        {
            // The neighbour at index currentDir is skipped, along with any missing or already
            // consumed neighbour.
            if(neigbours[i]!=null && (int)currentDir!=i && !neigbours[i].isConsumed())
            {
                CellDirection dir=getOppositeDirection((CellDirection)i);
                neigbours[i].onLeftNeighbour(pl,env,dir,this);
            }
        }
    }

    public static CellDirection getOppositeDirection(CellDirection dir)
    {
        return oppositeMapping[(int)dir];
    }

    public override void handleLeft(Player pl,Environment env,CellDirection dir)
    {
        content.handleLeft(pl,env,dir);
        notifyNeighboursLeft(pl,env,dir);
    }

    /// <summary>
    /// Hides the background while the cell is more than 2 units to either side of the camera's
    /// horizontal range, and shows it again on return; SetActive is called only when the state has
    /// to change.
    /// </summary>
    void Update()
    {
        if(transform.position.x<GameEngine.instance.followCamera.topLeft.position.x-2 || transform.position.x>GameEngine.instance.followCamera.bottomRight.position.x+2)
        {
            if(currentBack!=null && currentBack.gameObject.activeInHierarchy)
                currentBack.gameObject.SetActive(false);
        }
        else
        {
            if(currentBack!=null && !currentBack.gameObject.activeInHierarchy)
                currentBack.gameObject.SetActive(true);
        }
    }

}
