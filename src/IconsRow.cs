/*
 * Holds one row of UpgradeButton icons for BuildHouseScreen and forwards presses to it. The row
 * also keeps its own record of which buttons are selected, limited to allowedSelections.
 */
using UnityEngine;
using System.Collections.Generic;

public class IconsRow : MonoBehaviour {
	public List<UpgradeButton> buttons;

	protected BuildHouseScreen houseScreen;

	public int allowedSelections=1;

	protected List<UpgradeButton> selectedButtons;

	/// <summary>
	/// Must run before any press is forwarded, since onItemPressed uses houseScreen.
	/// </summary>
	public void init(BuildHouseScreen scr){
		houseScreen=scr;
	}

	public void onItemPressed(UpgradeButton but){
		houseScreen.handleItemPressed(but);
	}

	public bool contains(UpgradeButton but){
		return buttons.Contains (but);
	}

	public void hide(){
		for(int a=0;a<buttons.Count;a++){
			buttons[a].hide();
		}
	}

	/// <summary>
	/// Drops the oldest selections until there is room. With allowedSelections 2 and selected
	/// [A,B], selecting C deselects A and leaves [B,C].
	/// </summary>
	public void performSelect(UpgradeButton but){
		List<UpgradeButton> cur=getSelectedButtons();
		
		while(cur.Count>=allowedSelections){
			cur[0].item.handleDeselected();

			cur.RemoveAt(0);
		}
		cur.Add(but);
	}

	public List<UpgradeButton> getSelectedButtons(){
		// Built only once from isSelected(); after that only performSelect changes it, so later
		// item changes made elsewhere are not read again.
		if(selectedButtons==null){
			selectedButtons=new List<UpgradeButton>();
			for(int a=0;a<buttons.Count;a++){
				if(buttons[a].item.isSelected()){
					selectedButtons.Add(buttons[a]);
				}
			}
		}
		return selectedButtons;
	}

	public void update(){
		Debug.Log("Updating buttons");
		for(int a=0;a<buttons.Count;a++){
			buttons[a].update(this);
		}
	}
}
