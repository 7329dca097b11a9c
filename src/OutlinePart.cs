/*
 * One side of a cell outline. init spawns a pooled outline sprite as a child, at this transform's
 * origin and rotation. spawnSpecial may add one random decoration chosen from the item specials,
 * plus the player specials when the player caused it. clear despawns both back into the Outlines
 * pool and nulls the references, which is what isCleared checks.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;
using System;

public class OutlinePart : MonoBehaviour, Clearable {
	public Transform outlinePrefab;
    public Transform[] specialOutlinesItems;
    public Transform[] specialOutlinesPlayer;

	protected static string outlinesPool = "Outlines";

	protected Transform outlineTransform;
    protected Transform specialItem;

	// Use this for initialization
	public void init() {
		outlineTransform = PoolManager.Pools [outlinesPool].Spawn (outlinePrefab);
		outlineTransform.parent = this.transform;
        outlineTransform.rotation = this.transform.rotation;
        outlineTransform.localPosition = Vector3.zero;
	}

    /// <summary>
    /// Recolours the outline sprite only if one is spawned; the special item keeps its colour.
    /// </summary>
    public void updateColor(Color cl)
    {
        if (outlineTransform != null)
        {
            outlineTransform.GetComponent<PackedSprite>().SetColor(cl);
        }
    }

    public bool isCleared()
    {
		return outlineTransform == null;
    }

    /// <summary>
    /// Does nothing while a special is already shown; with no candidates, getRandomPart returns
    /// null and nothing spawns.
    /// </summary>
    public void spawnSpecial(bool byPlayer)
    {
        if (specialItem == null)
        {
#pragma warning disable 0168
            List<Transform> spawnable = new List<Transform>();
            spawnable.AddRange(specialOutlinesItems);
            if (byPlayer) {
                spawnable.AddRange(specialOutlinesPlayer);
            }
            Transform ret = getRandomPart(spawnable);
            if (ret != null)
            {
                specialItem = PoolManager.Pools [outlinesPool].Spawn (ret);
                specialItem.parent = this.transform;
                specialItem.rotation = this.transform.rotation;
				specialItem.localPosition = Vector3.zero;
            }
        }
    }

	/// <summary>
	/// Random.value can be 1.0, which makes ind equal to Count; Mathf.Min clamps it, so three
	/// entries and a value of 1.0 give index 2 instead of 3.
	/// </summary>
	protected Transform getRandomPart(List<Transform> arr) {
		int ind = (int) (UnityEngine.Random.value * arr.Count);
		if (arr.Count > 0) {
			return arr [Mathf.Min(ind, arr.Count - 1)];
		}
		return null;
	}



	public void clear()
	{
		if (outlineTransform != null) {
			outlineTransform.parent = PoolManager.Pools [outlinesPool].transform;
			PoolManager.Pools [outlinesPool].Despawn (outlineTransform);
			outlineTransform = null;
		}

        if (specialItem != null)
        {
            specialItem.parent = PoolManager.Pools[outlinesPool].transform;
            PoolManager.Pools[outlinesPool].Despawn(specialItem);
            specialItem = null;
        }
    }
}
