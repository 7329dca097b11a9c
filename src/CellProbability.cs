/*
 * Holds a content type's probability and a cumulative threshold: setBaseOn(0.1) with probability
 * 0.2 stores 0.3.
 */
using UnityEngine;

public class CellProbability : MonoBehaviour {
    public CellContentType cellType;
    protected float baseVal = 0;
    public float probability = 0.1f;

    public float getBaseValue()
    {
        return baseVal;
    }

    public void setBaseOn(float val)
    {
        baseVal = val + probability;
    }
}
