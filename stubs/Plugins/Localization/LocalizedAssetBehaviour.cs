// Stands in for GameToolkit.Localization's LocalizedAssetBehaviour: a component that refreshes its value when enabled
// and whenever the language changes while it is enabled.
using UnityEngine;

namespace GameToolkit.Localization
{
	public abstract class LocalizedAssetBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable()
		{
			Localization.Instance.LocaleChanged += onLocaleChanged;
			UpdateComponentValue();
		}

		protected virtual void OnDisable() { Localization.Instance.LocaleChanged -= onLocaleChanged; }

		void onLocaleChanged(object sender, LocaleChangedEventArgs e) { UpdateComponentValue(); }

		protected abstract void UpdateComponentValue();
	}
}
