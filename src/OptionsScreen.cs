/*
 * Options screen. It cycles the language through LocalsManager, shows the more-coins object on
 * request and maps up and down to the previous and next focus items.
 */
using UnityEngine;

public class OptionsScreen : GameScreen {

	public OnOffObject musicButton;
	public OnOffObject soundButton;
	public GameObject moreCoins;
	public void prevLanguage(){
		LocalsManager.instance.setPrevLanguage();
	}

	public void nextLanguage(){
		LocalsManager.instance.setNextLanguage();
	}	

	protected override void focusDown () {
		focusNext ();
	}

	public void showMoreCoins(){
		// Nothing happens when no moreCoins object is assigned.
		if(moreCoins!=null){
			moreCoins.SetActive(true);
		}
	}

	protected override void focusUp () {
		focusPrev ();
	}

}
