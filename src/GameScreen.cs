/*
 * Base for a UI screen. It brings in and dismisses a set of UIPanels and keeps one focused button
 * for directional navigation. show resets focus to index 0 unless resetFocusOnShow is false,
 * clears focus from every button, and after focusButtonTimeout focuses the first active button
 * from that index. LEFT and RIGHT wrap through the buttons and skip inactive ones; UP and DOWN do
 * nothing here and are left to subclasses to override. handlePress and handleBack act only while
 * the screen is visible.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GameToolkit.Localization;

public class GameScreen : MonoBehaviour {

	public UIPanel[] panels;
	protected bool visible;

	//focused navigation
	public FocusedButton[] focusedButtons;
	/// <summary>
	/// Index into focusedButtons. It may point to an inactive button when setFocus found nothing to
	/// focus.
	/// </summary>
	protected int currentFocusIndex; //focused button index
	protected string prevTitle = string.Empty;

	public FocusedButton backButton; //back button to handle press back

	//setting up time for focus navigation
	public float focusButtonTimeout;

	/// <summary>
	/// When set, hide marks the first panel with deactivateAllOnDismiss before dismissing the
	/// panels.
	/// </summary>
	public bool shouldBeDeactivated = true;

	public bool resetFocusOnShow = true;

	public virtual void show() {
		visible = true;

		for(int i = 0; i < panels.Length; i++) {
			panels[i].BringIn();
		}

		if(resetFocusOnShow) {
			currentFocusIndex = 0;
		}

		//show focus on first button
		if(focusedButtons.Length > 0) {
			for(int i = 0; i < focusedButtons.Length; i++) {
				defocus( i );
			}

			StartCoroutine( scheduledFocus( currentFocusIndex, focusButtonTimeout ) );
		}
	}

	private IEnumerator scheduledFocus( int index, float time ) {
		yield return new WaitForSeconds(time);
		setFocus( index );
	}

	protected IEnumerator scheduledHide( float t ) {
		yield return new WaitForSeconds(t);
		hide();
	}

	//set current and button at the same time to show focus
	public void setCurrentButton( FocusedButton button ) {
		for(int i = 0; i < focusedButtons.Length; i++) {
			if(focusedButtons[i] == button) {
				setFocus( i );
				break;
			}
		}
	}

	//quick fix for first start we always focus on default
	public void focusDefault() {
		setFocus( 0 );
	}

	/// <summary>
	/// Searches forward from ind for the first button active in the hierarchy, without wrapping.
	/// For example, ind 1 with button 1 inactive and button 2 active focuses 2. If no button is
	/// found, no button gets focus and the index stays at ind.
	/// </summary>
	protected virtual void setFocus( int ind ) {
		currentFocusIndex = ind;

		Debug.Log( "Showing focus: " + ind );

		//proceed with focused button
		if(focusedButtons.Length > currentFocusIndex) {
			Debug.Log( "Show focus: " + ind + " " + Time.time );
			for(int i = currentFocusIndex; i < focusedButtons.Length; i++) {
				if(focusedButtons[i].gameObject.activeInHierarchy ) {
					Debug.Log( "Found to focus: " + i + " " + Time.time );

					currentFocusIndex = i;
					focusedButtons[i].showFocus( true );
					return;
				}
			}
		}
	}

	/// <summary>
	/// Out-of-range indexes are ignored.
	/// </summary>
	protected void defocus( int ind ) {
		if(focusedButtons.Length > ind) {
			focusedButtons[ind].showFocus( false );
		}
	}

	public virtual bool isNavigable() {
		return focusedButtons.Length > 0;
	}

	public virtual void handleFocus( Direction dir) {
		Debug.Log( "Game screen focus " + Time.time + " " + dir + " " + this.gameObject.name );

		if(dir == Direction.RIGHT) {
			focusNext();
		} else if(dir == Direction.LEFT) {
			focusPrev();
		} else if(dir == Direction.UP) {
			focusUp();
		} else if(dir == Direction.DOWN) {
			focusDown();
		}
	}

	public bool isVisible() {
		return visible;
	}

	protected bool canFocus(FocusedButton but) {
		return but.gameObject.activeInHierarchy;
	}

	/// <summary>
	/// Presses the button at currentFocusIndex without checking whether it is active.
	/// </summary>
	public virtual void handlePress() {
		if(visible && focusedButtons.Length > 0) {
			focusedButtons[currentFocusIndex].handlePress();
		}
	}

	public virtual void handleBack() {
		if(visible && backButton != null) {
			backButton.handlePressInternal();
		}
	}

	/// <summary>
	/// Takes at most Length steps. With 3 buttons, index 2 and button 0 inactive, it goes to 0,
	/// skips it, and stops at 1. If no button is active it comes back to prevIndex and nothing
	/// changes.
	/// </summary>
	protected virtual void focusNext() {
		int prevIndex = currentFocusIndex;
		for(int i = 0; i < focusedButtons.Length; i++) {	
			currentFocusIndex = (currentFocusIndex + 1) % focusedButtons.Length;
			if(canFocus( focusedButtons[currentFocusIndex] ) ) {
				break;
			}
		}
		Debug.Log( "Current focind: " + currentFocusIndex + " " + prevIndex );
		if(currentFocusIndex != prevIndex ) {
			defocus( prevIndex );
			setFocus( currentFocusIndex );
		}
	}

	protected virtual void focusUp() {
		
	}

	protected virtual void focusDown() {

	}

	/// <summary>
	/// Mirrors focusNext, stepping down and wrapping from 0 to the last index.
	/// </summary>
	protected virtual void focusPrev() {
		int prevIndex = currentFocusIndex;
		for(int i = 0; i < focusedButtons.Length; i++) {
			currentFocusIndex--;
			if(currentFocusIndex < 0) {
				currentFocusIndex = focusedButtons.Length - 1;
			}
			if(canFocus( focusedButtons[currentFocusIndex] ) ) {
				break;
			}
		}
		if(currentFocusIndex != prevIndex ) {
			defocus( prevIndex );
			setFocus( currentFocusIndex );
		}
	}

	public virtual void hide() {
		visible = false;
		if(shouldBeDeactivated && panels.Length > 0) {
			panels[0].deactivateAllOnDismiss = true;
		}

		for(int i = 0; i < panels.Length; i++) {
			panels[i].Dismiss();
		}
	}

}
