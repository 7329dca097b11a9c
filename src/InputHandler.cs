/*
 * Declares the per-frame queries for directional presses and left/right holds that each input
 * source implements.
 */
using UnityEngine;

public abstract class InputHandler : MonoBehaviour {

	public abstract bool leftPressed();

	public abstract bool rightPressed();

	public abstract bool upPressed();

	public abstract bool downPressed();

	public abstract bool leftHold();

	public abstract bool rightHold();
}
