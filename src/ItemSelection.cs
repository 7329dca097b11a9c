/*
 * Spins the rotating object only while this screen is shown.
 */
using UnityEngine;

public class ItemSelection : GameScreen {

	public RotationgObject rotating;

	public override void show () {
		base.show();
		rotating.rotating=true;
	}

	public override void hide () {
		base.hide();
		rotating.rotating=false;
	}
}
