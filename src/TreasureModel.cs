/*
 * Base class with empty start and stop hooks, which TreasureBuilding calls when production begins
 * and ends.
 */
using UnityEngine;

public class TreasureModel : MonoBehaviour {

    public virtual void stop() {

    }

    public virtual void start() {

    }
}
