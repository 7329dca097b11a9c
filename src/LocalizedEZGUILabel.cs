/*
 * Drives a SpriteText label from localized assets. After each component value update, it waits
 * briefly, then swaps in the localized font and material, picks a size multiplier for the current
 * language and, if enabled, sets the localized text. Long text shrinks relative to the size
 * captured in Awake.
 */
using UnityEngine;
using System.Collections;
using GameToolkit.Localization;

public class LocalizedEZGUILabel : LocalizedAssetBehaviour {
	public LocalizedText LocalizedAsset;
	protected SpriteText label;
	public LocalizedMaterial fontMaterial;
	public LocalizedTextAsset fontDescr;
	protected float baseFontSize;
	public float maxLen=10;
	protected float basePow = 0.5f;
	public bool setTextAuto = true;



	protected float currentMultiplayer = 1;
	protected float europeanFontMultiplayer = 1.2f;

	void Awake () {
		if(label == null){
			label = GetComponent<SpriteText>();
		}
		setBaseVals();
	}

	protected void setBaseVals () {
		// Captured once, before any resizing, so later sizes are computed from the original
		// instead of compounding.
		baseFontSize = label.characterSize;
	}

	protected override void UpdateComponentValue(){
		if(label == null){
			label = GetComponent<SpriteText>();
		}
		StartCoroutine(scheduledChangeFont(0.01f)); //should not do it this way, but otherwise sprite text font update fails
	}

	IEnumerator scheduledChangeFont (float t) {
		yield return new WaitForSeconds (t);
		label.SetFont(fontDescr.Value, fontMaterial.Value);
		setFontSizeMultiplayer();
		if(setTextAuto){
			setLocalizedText(LocalizedAsset.Value);
		}
	}

	protected void setFontSizeMultiplayer () {
		// English, Japanese, Chinese and Korean keep the base size; every other language gets 1.2
		// times it.
		if (
			Localization.Instance.CurrentLanguage == SystemLanguage.English 
			|| Localization.Instance.CurrentLanguage == SystemLanguage.Japanese
			|| Localization.Instance.CurrentLanguage == SystemLanguage.Chinese
			|| Localization.Instance.CurrentLanguage == SystemLanguage.Korean
		) {
			currentMultiplayer = 1;
		} else {
			currentMultiplayer = europeanFontMultiplayer;
		}
	}

	public void setLocalizedText (string text) {
		label.Text = text;
		float curLen = label.Text.Length;
		// Example: maxLen 10 and 40 characters give 0.25, whose square root 0.5 halves the size;
		// maxLen 0 turns shrinking off.
		if (curLen > maxLen && maxLen != 0) {
			float newSize = maxLen / curLen;
			newSize = Mathf.Pow (newSize, basePow);
			label.SetCharacterSize (newSize * baseFontSize * currentMultiplayer);
		} else {
			label.SetCharacterSize (baseFontSize * currentMultiplayer);
		}
	}

}
