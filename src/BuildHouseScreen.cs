/*
 * Drives the upgrade shop screen, made of two IconsRow rows (kilofs and specials), a description
 * panel and a set of state buttons. show hands each row a back-reference, refreshes the buttons
 * and then fills the panel from the current selection. A press on an icon comes back through
 * IconsRow.onItemPressed to handleItemPressed, which records it as lastPressed. buyLastItem and
 * selectLastItem then act on that recorded button through GameEngine and redraw the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildHouseScreen : GameScreen {

	public IconsRow kilofs;
	public IconsRow specials;
	public ItemDescription desc;
	public SpriteText priceLabel;
	public GameObject[] buttons;
	public SpriteText batteryValue;
	public SpriteText nextBatteryModifier;
	protected Vector3 placeDelta=new Vector3(0,0,0.1f);
	protected UpgradeButton lastPressed;

	public GameObject upgradeBatteryButton;

	public GameObject lockedBatteryUpgrade;
	public SpriteText lockedBatteryUpgradeLabel;

	public void update(){
		kilofs.update();
		specials.update();
	}

	public override void show ()
	{
		base.show ();
		kilofs.init(this);
		specials.init(this);
		update();
		// The row builds this list from the items' own selected flags on its first call and reuses
		// it afterwards.
		List<UpgradeButton> sel=kilofs.getSelectedButtons();
		Debug.Log("Selected kilofs: "+sel.Count);
		// With no selected kilof, the panel falls back to the first kilofs button, so that row
		// must not be empty.
		if(sel.Count>0){
			handleSelected(sel[0]);
		}else{
			showItemInfo(kilofs.buttons[0]);
		}
		updateBatteryValues();

		// Each selected special also passes through showItemInfo, so when any exist the panel ends
		// up describing the last special, not the kilofs choice.
		List<UpgradeButton> sel2=specials.getSelectedButtons();
		Debug.Log("HAs selected specials: "+sel2.Count);
		for(int a=0;a<sel2.Count;a++){
			handleSelected(sel2[a]);
		}
	}

	public override void hide ()
	{
		base.hide ();
		kilofs.hide();
		specials.hide();
	}

	public void buyLastItem(){
		// lastPressed is whatever showItemInfo last displayed; show always sets it, so a buy goes
		// to the item the player is looking at.
		if(GameEngine.instance.buyUpgrade(lastPressed.item)){
			selectLastItem();
		}
	}

	public void selectLastItem(){
		// The order matters: the row first drops the displaced selection, then the engine records
		// the new one, then update reads item.state again so the icons show it.
		if(kilofs.contains(lastPressed)){
			kilofs.performSelect(lastPressed);
		}else{
			specials.performSelect(lastPressed);
		}
		GameEngine.instance.selectUpgrade(lastPressed.item);
		update();
		handleSelected(lastPressed);
	}

	public void handleItemPressed(UpgradeButton but){
		lastPressed=but;
		showItemInfo(but);
	}

	protected void showItemInfo(UpgradeButton item){
		lastPressed=item;
		desc.initFrom(item.item);

		showButton(item.item.state,item.item);
	}

	public void upgradeBattery(){
		Debug.Log("Check upgrade battery");
	}

	protected void updateBatteryValues(){
	}

	protected void showButton(ButtonState st,UnlockedItem it){


		// Slots in buttons are indexed by the integer value of ButtonState; only the slot equal to
		// st is switched on, and null slots are skipped.
		for(int a=0;a<buttons.Length;a++){
			if(buttons[a]!=null){
				bool flag=(a==(int)st);
				buttons[a].SetActive(flag);
				if(flag){
					Debug.Log("Activating: "+a);
				}
			}
		}
		if(st==ButtonState.AVAILABLE){
			// Next upgrade level 0 gives "BUY" plus getBuyPrice, any other level "UPGRADE" plus
			// the same price; other states leave the label unchanged.
			if(it.getNextUpgradeLevel()==0){
				priceLabel.Text="BUY "+it.getBuyPrice();
			}else{
				priceLabel.Text="UPGRADE "+it.getBuyPrice();
			}
		}
	}

	protected void handleSelected(UpgradeButton item){
		showItemInfo(item);
	}

}
