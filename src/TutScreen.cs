/*
 * Shows and hides its finger screens along with itself.
 */
using UnityEngine;

public class TutScreen : GameScreen {

	public TapFinger[] fingers;

	public override void show () {
		base.show ();
		for(int a=0;a<fingers.Length;a++){
			fingers[a].show();
		}
	}

	public override void hide () {
		base.hide ();
		for(int a=0;a<fingers.Length;a++){
			fingers[a].hide();
		}
	}



}
