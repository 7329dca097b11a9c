/*
 * Pairs a neighbouring Location with the SpecialLine used for the line to it.
 */
using UnityEngine;

public class LocationSpecial : MonoBehaviour {

    public Location loc;
    public SpecialLine special;

}
