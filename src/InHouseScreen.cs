/*
 * Screen whose buttons are screens of their own, shown one after another after the main panels
 * come in.
 */
using System.Collections;
using UnityEngine;

public class InHouseScreen : GameScreen {

	public InHouseButton[] buttons;
	
	public override void show() {
		base.show();
		//show buttons with delay
		float time = 0.4f;
		// Each button waits 0.1 s longer than the one before: 0.4, 0.5, 0.6 s and so on.
		for(int i = 0; i < buttons.Length; i++) {
			StartCoroutine( scheduledShowButton(buttons[i], time) );
			time += 0.1f;
		}
	}

	public override void hide() {
		// Buttons still waiting to appear stay hidden.
		StopAllCoroutines();
		base.hide();
		for(int i = 0; i < buttons.Length; i++) {
			buttons[i].hide();
		}
	}

	protected IEnumerator scheduledShowButton( InHouseButton but, float time ) {
		yield return new WaitForSeconds(time);
		but.show();
	}

}
