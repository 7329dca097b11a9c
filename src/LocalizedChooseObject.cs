using UnityEngine;
using GameToolkit.Localization;

public class LocalizedChooseObject : MonoBehaviour {
	public LanguageObjectMapping[] mapping;
	protected System.EventHandler<LocaleChangedEventArgs> localeChanged;

	// Use this for initialization
	void Start () {
		// Subscribed before the first pass so later locale changes re-run the same rule: exactly
		// the objects mapped to the new language stay active. OnDestroy unsubscribes.
		Localization.Instance.LocaleChanged+=localeChanged=(sender, e)=>{
			Debug.Log("Application locale has changed from " + e.PreviousLanguage + " to " + e.CurrentLanguage);
			for(int t=0;t<mapping.Length;t++){
				mapping[t].obj.SetActive(e.CurrentLanguage == mapping[t].language);
			}
		};
		// Initial pass for the language already current at start; objects with no matching entry
		// all end up inactive.
		SystemLanguage lan = Localization.Instance.CurrentLanguage;
		for(int t=0;t<mapping.Length;t++){
			mapping[t].obj.SetActive(lan == mapping[t].language);
		}
	}

	void OnDestroy () {
		Localization.Instance.LocaleChanged-=localeChanged;
	}

}
