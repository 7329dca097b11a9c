/*
 * Answers left and right queries from touches, splitting the screen at a midline cached in Start.
 * A touch that began this frame counts as a press, and a touch that is moving or stationary counts
 * as a hold. Any one such touch on the matching half is enough. Up and down use the mouse button
 * instead, the same way the mouse handler does.
 */
using UnityEngine;

public class MultiTouchInputHandler : InputHandler {

	protected float halfW;
	protected float halfH;
	
	void Start() {
		halfW = Screen.width / 2f;
		halfH = Screen.width / 2f;
	}

	public override bool leftPressed() {
		if (Input.touchCount > 0) {
			// Scans every touch, so with one finger on each half, both left and right can report
			// true in the same frame.
			for (int i = 0; i < Input.touches.Length; i++) {
				if(Input.touches[i].phase == TouchPhase.Began) {
					if(Input.touches[i].position.x < halfW) {
						return true;
					}
				}
			}
		}
		return false;
	}

	public override bool leftHold() {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touches.Length; i++) {
				// Began and Ended phases are excluded, so a hold reads false in the frame a touch
				// starts.
				if(Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary) {
					if(Input.touches[i].position.x < halfW) {
						return true;
					}
				}
			}
		}
		return false;
	}
		
	public override bool rightPressed() {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touches.Length; i++) {
				if(Input.touches[i].phase == TouchPhase.Began) {
					if(Input.touches[i].position.x >= halfW) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	public override bool upPressed() {
		bool res = false;
		if (Input.GetMouseButtonDown(0)) {
			if(Input.mousePosition.x >= halfH) {
				res = true;
			}
		}
		return res;
	}
	
	public override bool downPressed() {
		bool res = false;
		if (Input.GetMouseButtonDown(0)) {
			if(Input.mousePosition.x <= halfH) {
				res = true;
			}
		}
		return res;
	}

	public override bool rightHold() {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touches.Length; i++) {
				if(Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary) {
					if(Input.touches[i].position.x >= halfW) {
						return true;
					}
				}
			}
		}
		return false;
	}
}
