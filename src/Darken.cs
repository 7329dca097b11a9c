/*
 * Fades a dark overlay sprite. A factor of 0 gives opaque black at 0.1 scale, and 1 gives
 * transparent at full scale. makeDark dismisses a set of UI panels.
 */
using UnityEngine;

public class Darken : MonoBehaviour {
	
	public PackedSprite sprite;
	
	protected Vector3 minScale = new Vector3(0.1f, 0.1f, 1);
	
	protected Vector3 baseScale = new Vector3(1, 1, 1);
	
	protected Color transparentColor = new Color(0, 0, 0, 0);
	
	public UIPanel[] pans;
	
	public void makeDark(){
		// Index 0 is not activated here, but it is still dismissed below.
		for(int i=1; i<pans.Length; i++){
			pans[i].gameObject.SetActive(true);
		}
		for(int i=0; i<pans.Length; i++){
			pans[i].Dismiss();
		}
	}
	
	public void updateToFactor(float factor){
		// The 0.9 power raises mid values slightly: 0.5 becomes about 0.536.
		factor = Mathf.Pow(factor, 0.9f);
		Color color = Color.Lerp(Color.black, transparentColor, factor);
		if(!sprite.gameObject.activeInHierarchy){
			sprite.gameObject.SetActive(true);
		}
		sprite.SetColor(color);
		sprite.transform.localScale = Vector3.Lerp(minScale, baseScale, factor);
	}
}
