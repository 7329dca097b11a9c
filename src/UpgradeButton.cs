/*
 * One icon in an IconsRow. update copies the item's state, marks it with the required level and
 * shows one state graphic. A press is passed back to the row it was last updated with.
 */
using UnityEngine;

public class UpgradeButton : MonoBehaviour {

	protected ButtonState currentState;

	public GameObject[] stateButtons;

	public GameObject icon;
	public SpriteText levelLabel;

	public UnlockedItem item;

	protected IconsRow currentRow;

	public ItemSelection selection;

	protected void updateState(){
		Debug.Log("UPP");
		for(int a=0;a<stateButtons.Length;a++){
			// The state graphic whose index equals currentState is active. A SELECTED button also
			// keeps graphic 0 on.
			stateButtons[a].gameObject.SetActive((a==(int)currentState)||((a==0)&&(currentState==ButtonState.SELECTED)));
		}
	}

	public void itemPressed(){
		// currentRow is set only by update, so update must run before any press.
		currentRow.onItemPressed(this);
	}

	protected void setRequiredLevel(int lev){
		levelLabel.Text="LVL"+lev;
	}

	public void update(IconsRow row){
		currentRow=row;
		currentState=item.state;
		setRequiredLevel(item.getRequiredLevel());
		updateState();
		// The selection screen is shown only for SELECTED and hidden otherwise.
		if(currentState==ButtonState.SELECTED){
			selection.show();
		}else{
			selection.hide();
		}
	}

	public void hide(){
		// Only the selection marker is hidden; the button itself stays active.
		selection.hide();
	}
}
