/*
 * Maps one button plus the horizontal axis onto the shared input queries. Jump counts as left when
 * the axis is negative and as right otherwise, so a centred stick reads as right. Up and down
 * never fire.
 */
using UnityEngine;

public class ATVInputHandler : InputHandler {

	public override bool leftPressed() {
		return Input.GetButtonDown("Jump") && Input.GetAxis("Horizontal") < 0;
	}
	
	public override bool leftHold() {
		return Input.GetButton("Jump") && Input.GetAxis("Horizontal") < 0;
	}
	
	public override bool rightPressed() {
		return Input.GetButtonDown("Jump") && Input.GetAxis("Horizontal") >= 0;
	}

	public override bool rightHold() {
		return Input.GetButton("Jump") && Input.GetAxis("Horizontal") >= 0;
	}

	public override bool upPressed() {
		return false;
	}

	public override bool downPressed() {
		return false;
	}
}
