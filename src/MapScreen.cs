/*
 * Runs the map screen. Focus moves the focusedSign marker and scrolls the map to the focused
 * button. show and hide open and close the extra screens together with the map. Touch scrolling
 * and the switch object are handled every frame, but only while the screen is visible.
 */
using UnityEngine;
using System.Collections;

public class MapScreen : GameScreen {

	public Map map;
	public ScrolledObject scrolled;
	public GameScreen[] additionalScreens;
	public SwitchObject switchObj;
	public Transform headParent;
	protected GameObject head;
	public GameObject focusedSign;
	protected float signDelta=0.8f;

	public void init(){

	}
	
	protected override void focusUp () {
		// Focus never moves above index 0; moving down has no such check.
		if(currentFocusIndex>0){
			focusPrev();
		}
	}
	protected override void focusDown () {
		focusNext();
	}
	protected override void setFocus (int ind){		
		base.setFocus (ind);
		// The marker sits signDelta (0.8) units to the left of the focused button. The map scrolls
		// there in 0.3 s, but only when a marker is assigned.
		if(focusedSign!=null){
			focusedSign.transform.position=focusedButtons[currentFocusIndex].transform.position+Vector3.left*signDelta;
			map.scrollToTransform(focusedButtons[currentFocusIndex].transform,0.3f,false);
		}
	}
	
	public void initForPlayer(ShopPlayer pl){
		// The previous hero sign is destroyed first, so only one stays under headParent.
		if(head!=null){
			Destroy(head);
		}

		head=Instantiate(pl.heroSign,headParent.position,Quaternion.identity) as GameObject;
		head.transform.parent=headParent;
	}

	/// <summary>
	/// The switch object appears after time seconds through a coroutine, so this call returns at
	/// once.
	/// </summary>
	public void showCheaperHint(float time){
		StartCoroutine(scheduledShowSwitch(time));
	}

	private IEnumerator scheduledShowSwitch(float time){
		yield return new WaitForSeconds(time);
		switchObj.show();
	}

	public void scrollToLocation(int world,int check,bool immed){
		map.scrollTo(world,check,immed);
	}

	public override void show () {
		// The map is initialised before base.show runs.
		map.init();
		base.show ();
		for(int a=0;a<additionalScreens.Length;a++){
			additionalScreens[a].show();
		}
		initForPlayer(GameEngine.instance.getCurrentPlayerData());
	}

	public override void hide () {
		base.hide ();
		// Leaving the screen scrolls the content back to its minimum over 0.3 s.
		scrolled.scrollToMin(0.3f);
		for(int a=0;a<additionalScreens.Length;a++){
			additionalScreens[a].hide();
		}
		switchObj.hide();
	}
	private void Update(){
		if(isVisible()){
			scrolled.handleTouch();
			// The switch gets input only while its object is active in the hierarchy.
			if(switchObj.gameObject.activeInHierarchy){
				switchObj.handleSwitch();
			}
		}
	}

}
