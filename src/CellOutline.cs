/*
 * Draws the border pieces around a cell, with one OutlinePart per direction indexed by the
 * CellDirection value, plus an extra active part at the bottom. The pieces are spawned lazily the
 * first time the player enters the cell, and later entries clear the side that was entered
 * through. clear despawns every piece and resets the spawned flag, so a pooled cell starts over.
 * spawnSpecial adds random decorations to pieces that are still shown.
 */
using System;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

public  class CellOutline : MonoBehaviour, Clearable
{
    public OutlinePart[] outlineParts;
	public OutlinePart activePart;

    protected bool isTopRow;

    protected bool outlinesSpawned;

    public void init(bool topRow) {

        isTopRow = topRow;

        outlinesSpawned = false;
    }

    /// <summary>
    /// Spawns every side regardless of top row or entry direction, then marks the outline as
    /// spawned.
    /// </summary>
    public void showOutlines() {
        for (int i = 0; i < outlineParts.Length; i++)
        {
            outlineParts[i].init();
        }
        outlinesSpawned = true;
    }

    public void spawnSpecial(bool byPlayer, float probability, int min, int diff)
    {
        // Example: probability 0.3, min 1, diff 2; if the roll passes and the next value is 0.6,
        // count is 1 + 1 = 2 attempts.
        if (Random.value < probability)
        {
            int count = min + (int)(Random.value * diff);

            // Each attempt picks an index from 0 to 3, with the modulo folding a Random.value of
            // 1.0 back to 0, so outlineParts needs at least four entries.
            for (int i = 0; i < count; i++)
            {
                // find a random index 0..3
                int ri = (int)(Random.value * 4) % 4;

                // ri can repeat between attempts, and parts without a spawned outline are skipped,
                // so fewer specials than count may appear.
                if (!outlineParts[ri].isCleared())
                {
                    outlineParts[ri].spawnSpecial(byPlayer);
                }
            }
        }
    }
		
    public void updateColor(Color cl)
    {
        for (int i = 0; i < outlineParts.Length; i++)
        {
            outlineParts[i].updateColor(cl);
        }

		this.activePart.updateColor (cl);
    }

    /// <summary>
    /// On the first entry, spawns every side except the one entered through; on the top row, only
    /// sides from BOTTOM_RIGHT onward. Later entries instead clear the entered side and the bottom
    /// part.
    /// </summary>
    public void setEnteredFrom(bool active, CellDirection dir)
    {
        if (!outlinesSpawned)
        {
            for (var i = 0; i < outlineParts.Length; i++)
            {
                if ((int)dir != i)
                {
                    // do start all except for the top if on top row
                    if (!isTopRow || i >= (int)CellDirection.BOTTOM_RIGHT)
                    {
                        outlineParts[i].init();
                    }
                }
            }
            outlinesSpawned = true;
        }
        else
        {
            clearOutline(dir);
        }

		// The bottom part is only shown when the cell is active and both its DOWN and LEFT sides
		// still have outlines.
		if ( active && !outlineParts [(int)CellDirection.DOWN].isCleared () &&  !outlineParts [(int)CellDirection.LEFT].isCleared ()  ) { 
			activateBottom ();
		}
    }

	public void activateBottom() {
		activePart.init ();
	}

	public void hideBottom() {
		activePart.clear ();
	}

    public void clearInDir(CellDirection dir)
    {
        outlineParts[(int)dir].clear();
    }

    public void clearOutline(CellDirection dir)
	{
        clearInDir(dir);

        this.activePart.clear();
    }

    /// <summary>
    /// Resetting outlinesSpawned makes the next setEnteredFrom spawn the pieces again.
    /// </summary>
    public void clear()
    {
        for (var i = 0; i < outlineParts.Length; i++)
        {
            outlineParts[i].clear();
        }

        this.activePart.clear ();
        
        outlinesSpawned = false;
    }
}
