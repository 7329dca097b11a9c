/*
 * Holds the per-level model objects that TreasureBuilding.loadModel copies after instantiating the
 * prefab.
 */
using UnityEngine;

public class TreasureInner : MonoBehaviour {

    public GameObject[] levelObjects;

}
