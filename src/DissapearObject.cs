/*
 * Base for disappear effects; hideTimeout sets how long the effect stays before it is despawned.
 */
using UnityEngine;

public class DissapearObject : DiggableObject
{
    public float hideTimeout = 1.0f;
}
