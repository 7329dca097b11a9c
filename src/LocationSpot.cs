/*
 * Shows objects[0] when active and objects[1] otherwise, so it needs at least two entries.
 */
using UnityEngine;

public class LocationSpot : MonoBehaviour {

    public GameObject[] objects;

    public void setActive(bool fl) {
        objects[0].SetActive(fl);
        objects[1].SetActive(!fl);
    }
}
