/*
 * Answers the input queries from the left mouse button, splitting the screen at a vertical midline
 * cached in Start. Clicks left of the midline count as left, and clicks on or right of it count as
 * right. Pressed queries use the button-down frame, while Hold queries are true every frame the
 * button stays held.
 */
using UnityEngine;

public class MouseInputHandler : InputHandler {

	protected float halfW;
	protected float halfH;
	
	void Start() {
		halfW = Screen.width / 2f;
		halfH = Screen.width / 2f;
	}

	public override bool leftPressed() {
		bool res = false;
		if (Input.GetMouseButtonDown(0)) {
			if(Input.mousePosition.x < halfW) {
				res = true;
			}
		}
		return res;
	}

	public override bool leftHold() {
		bool res = false;
		if (Input.GetMouseButton(0)) {
			if(Input.mousePosition.x < halfW) {
				res = true;
			}
		}
		return res;
	}
		
	public override bool rightPressed() {
		bool res = false;
		if (Input.GetMouseButtonDown(0)) {
			if(Input.mousePosition.x >= halfW) {
				res = true;
			}
		}
		return res;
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
		bool res = false;
		if (Input.GetMouseButton(0)) {
			if(Input.mousePosition.x >= halfW) {
				res = true;
			}
		}
		return res;
	}
}
