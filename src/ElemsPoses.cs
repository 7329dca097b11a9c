/*
 * Holds an inspector-set array of transforms that serve as layout slots.
 */
using UnityEngine;

public class ElemsPoses : MonoBehaviour {

    public Transform[] positions;
}
