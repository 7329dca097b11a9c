/*
 * A grid cell's content counts dig hits until the content is cleared. It forwards movement, dig,
 * destroy and consume events to its visualizer, which owns the visual cell that is shown. After
 * the visualizer, consume also runs an optional functional consumer that applies the gameplay
 * effect. Instances are pooled, so init resets dig progress and clear returns the object to the
 * contents pool before clearing the visualizer. Each frame it switches the visualizer off while
 * the content lies horizontally outside the camera view.
 */
using System;
using UnityEngine;

public class CellContent : DiggableObject
{
    /// <summary>
    /// Hits needed to clear the content; -1 marks content that plain digging never clears.
    /// </summary>
    public int digSteps = 1;
    protected int currentDigSteps = 0;
    public CellContentType contentType;
	public VisualizerManager vizualizer;
	public FunctionalConsumer functional;

	protected Cell cell;

	public bool noBackground;
	public bool topRow;
    public bool destoryedByPickaxe = false;
    public UpgradeItemType pickaxeType;

    /// <summary>
    /// Resetting progress here matters because the instance comes from a pool and may still hold
    /// hits from an earlier use.
    /// </summary>
    public virtual void init(int type, bool topR)
    {
		vizualizer.init (type, topR);
        currentDigSteps = 0;
    }

	public void setCell(Cell cl) {
		this.cell = cl;
		vizualizer.setCell (cl);
	}

	public int getBackType() {
		return vizualizer.getBackType ();
	}

    public override void handleLeft(Player pl, Environment env, CellDirection dir)
    {
        vizualizer.getCurrentVisualCell().handleLeft(pl, env, dir);
    }

    /// <summary>
    /// Despawns into the contents pool first, then has the visualizer clear and despawn its visual
    /// cell.
    /// </summary>
    public virtual void clear()
    {
		CellProducer.Despawn(this);
        vizualizer.clear();
    }

    public override bool tryLeave(Player pl, Environment env, CellDirection dir)
    {
        return vizualizer.getCurrentVisualCell().tryLeave(pl, env, dir);
    }

    public void clearOutline(CellDirection dir)
    {
        vizualizer.getCurrentVisualCell().clearOutline(dir);
    }

    public override void onLeftNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
    {
        base.onLeftNeighbour(pl, env, dir, refCell);
        vizualizer.onLeftNeighbour(pl, env, dir, refCell);
    }

    public override void onEnterNeighbour(Player pl, Environment env, CellDirection dir, Cell refCell)
    {
        base.onEnterNeighbour(pl, env, dir, refCell);
        vizualizer.onEnterNeighbour(pl, env, dir, refCell);
    }

    /// <summary>
    /// Order: the base marks this consumed, then the visualizer reacts, then the functional
    /// consumer applies its effect if one is set.
    /// </summary>
    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        base.consume(pl, env, dir);
        vizualizer.consume(pl, env, dir);
        if (functional != null)
        {
            functional.consume(pl, env, dir);
        }
    }

    public override void onDigged(int doneDigs, Player pl, Environment env, CellDirection dir)
    {
        vizualizer.onDigged(doneDigs, pl, env, dir);
    }

	/// <summary>
	/// Marks the content as fully dug so isCleared holds. It only forwards to the visualizer while
	/// that is active in the hierarchy, which Update turns off for content that is off screen.
	/// </summary>
	public override void setDestroyed (Player pl, Environment env, CellDirection dir)
	{
		base.setDestroyed (pl, env, dir);
        currentDigSteps = digSteps;
        if(vizualizer.gameObject.activeInHierarchy) {
            vizualizer.setDestroyed(pl, env, dir);
		}
	}


    /// <summary>
    /// With digSteps of -1 this stays false, even after a matching pickaxe has set currentDigSteps
    /// to -1.
    /// </summary>
    public bool isCleared() {
		return currentDigSteps >= digSteps && digSteps != -1;
    }

	public bool shouldHideOutline() {
		return isCleared () || noBackground;
	}

    /// <summary>
    /// Returns true when this hit finishes the content. Example with digSteps 3: the first two hits
    /// leave currentDigSteps at 1 and 2, each calling onDigged and returning false; the third
    /// reaches 3, skips onDigged and returns true.
    /// </summary>
    public bool tryDig(CellDirection fromDir, Player pl, Environment env)
    {
        if (digSteps != -1)
        {
            // A pickaxe of the configured type finishes the content in one hit, so the increment
            // below is skipped and onDigged is not called.
            if (this.destoryedByPickaxe && pl.hasPickAxe() && this.pickaxeType == pl.getPickAxeType())
            {
                currentDigSteps = digSteps;
            }
            if (currentDigSteps < digSteps)
            {
                currentDigSteps += 1;
            }
            // onDigged is only reported for partial progress; the finishing hit is left to the
            // caller.
            if (currentDigSteps != digSteps)
            {
                onDigged(currentDigSteps, pl, env, fromDir);
            }
        }
        else
        {
            // For content with digSteps -1, only the matching pickaxe can make the result true.
            if (this.destoryedByPickaxe && pl.hasPickAxe() && this.pickaxeType == pl.getPickAxeType())
            {
                currentDigSteps = digSteps;
            }
        }
        return currentDigSteps == digSteps;
    }

    /// <summary>
    /// Keeps the visualizer inactive while the content is more than 2 world units left of the
    /// camera's top-left corner or right of its bottom-right corner; SetActive is only called when
    /// the state has to change.
    /// </summary>
    void Update()
    {
        if (transform.position.x < GameEngine.instance.followCamera.topLeft.position.x - 2 ||
            transform.position.x > GameEngine.instance.followCamera.bottomRight.position.x + 2 )
        {
			if( vizualizer.gameObject.activeInHierarchy) {
	            vizualizer.gameObject.SetActive(false);
			}
        } else {
			if( !vizualizer.gameObject.activeInHierarchy) {
				vizualizer.gameObject.SetActive(true);
			}
		}
    }
}
