/*
 * Fills the description panel from an UnlockedItem. It always removes the previous miniature
 * first, so at most one preview copy exists under this transform.
 */
using UnityEngine;

public class ItemDescription : MonoBehaviour {

	public SpriteText label;
	public Transform iconPos;
	protected GameObject currentItem;
	public Transform centerPos;
	public Transform shiftedPos;

	public void initFrom(UnlockedItem it){
		if(currentItem!=null){
			Destroy(currentItem);
		}
		// A locked item shows only the required level at the centred position and no icon. An
		// unlocked one shows its description at the shifted position next to a new copy of its
		// miniature.
		if(it.isLocked()){
			label.Text="LEVEL "+it.getRequiredLevel()+" REQUIRED";
			label.transform.position=centerPos.position;
		}else{
			label.transform.position=shiftedPos.position;
			label.Text=it.getDescription();
			currentItem=Instantiate(it.miniature) as GameObject;
			currentItem.transform.position=iconPos.position;
			currentItem.transform.parent=transform;
		}
	}
}
