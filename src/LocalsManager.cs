/*
 * Chooses and persists the game language. Awake caches the available languages. Start applies the
 * system language on the first run and the stored one otherwise, then finds its index in the list.
 * The previous and next methods cycle that index with wraparound, storing each choice and playing
 * a click.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameToolkit.Localization;

public class LocalsManager : MonoBehaviour {
	protected LocalizationSettings localizationSettings;
	protected List <SystemLanguage> availableLanguages;

	public static LocalsManager instance;

	void Awake () {
		// The most recent instance to wake replaces any earlier one.
		instance = this;
		localizationSettings = LocalizationSettings.Instance;
		availableLanguages = localizationSettings.AvailableLanguages;
		for (int i = 0; i < availableLanguages.Count; i++) {
			Debug.Log("Lan : "+availableLanguages[i]);
		}
	}

	void Start () {
		PlayerVals pVals = GameEngine.instance.playerVals;
		// A run time of zero counts as the first launch, so the detected system language is saved
		// for later sessions.
		if (pVals.getRunTime() == 0) {
			Localization.Instance.SetSystemLanguage();
			pVals.storeCurrentLanguage(Localization.Instance.CurrentLanguage);
		} else {
			SystemLanguage storedLan = pVals.getStoredLanguage();
			Localization.Instance.CurrentLanguage = storedLan;
		}
		// This is -1 if the language is not in the list; next then lands on 0 and previous on the
		// last entry.
		currentInd = availableLanguages.IndexOf(Localization.Instance.CurrentLanguage);
	}

	protected int currentInd;
	public void setPrevLanguage () {
		currentInd--;
		if (currentInd < 0) {
			currentInd = availableLanguages.Count - 1;
		}
		Localization.Instance.CurrentLanguage = availableLanguages [currentInd];
		PlayerVals pVals = GameEngine.instance.playerVals;
		pVals.storeCurrentLanguage(Localization.Instance.CurrentLanguage);
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
	}

	public void setNextLanguage () {
		currentInd++;
		if (currentInd >= availableLanguages.Count) {
			currentInd = 0;
		}
		Localization.Instance.CurrentLanguage = availableLanguages [currentInd];
		PlayerVals pVals = GameEngine.instance.playerVals;
		pVals.storeCurrentLanguage(Localization.Instance.CurrentLanguage);
		SoundEngine.getInstance().playUIClip(UIClipType.CLICK);
	}

}
