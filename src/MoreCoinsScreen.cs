/*
 * Lists purchasable coin packs and fills each button's price text from the purchaser's price for
 * its product.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class MoreCoinsScreen : GameScreen {

	public MoreCoinsButton[] buttons;

	public void init(){
		Purchaser pu=GameEngine.instance.purchaser;
		for(int a=0;a<buttons.Length;a++){
			// Needs GameEngine.instance.purchaser to be ready, because every button asks it for a
			// price here.
			buttons[a].init (pu.getProductPrice(buttons[a].product));
		}
	}

	/// <summary>
	/// Up and down step through the focus list backward and forward.
	/// </summary>
	protected override void focusDown () {
		focusNext ();
	}
	protected override void focusUp () {
		focusPrev ();
	}
}
