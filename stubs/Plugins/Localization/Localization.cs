// Stands in for GameToolkit.Localization's Localization and LocalizationSettings: the current language (raising
// LocaleChanged when it changes) and the available languages, read from the "LocalizationSettings" resource.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameToolkit.Localization
{
	public class LocaleChangedEventArgs : EventArgs
	{
		public SystemLanguage PreviousLanguage { get; private set; }
		public SystemLanguage CurrentLanguage { get; private set; }

		public LocaleChangedEventArgs(SystemLanguage previous, SystemLanguage current) { PreviousLanguage = previous; CurrentLanguage = current; }
	}

	public sealed class LocalizationSettings : ScriptableObject
	{
		[SerializeField] List<SystemLanguage> m_AvailableLanguages = new List<SystemLanguage> { SystemLanguage.English };

		public List<SystemLanguage> AvailableLanguages { get { return m_AvailableLanguages; } }

		// the registered resource
		public static LocalizationSettings Instance
		{
			get
			{
				return Resources.Load("LocalizationSettings", typeof(LocalizationSettings)) as LocalizationSettings;
			}
		}
	}

	public sealed class Localization
	{
		static Localization instance;
		LocalizationSettings settings;
		SystemLanguage current;

		public event EventHandler<LocaleChangedEventArgs> LocaleChanged;

		// made again for new settings (a fresh scene), starting on the first available language
		public static Localization Instance
		{
			get
			{
				LocalizationSettings s = LocalizationSettings.Instance;
				if (instance == null || instance.settings != s)
				{
					instance = new Localization { settings = s };
					instance.current = s.AvailableLanguages.Count > 0 ? s.AvailableLanguages[0] : SystemLanguage.English;
				}
				return instance;
			}
		}

		public SystemLanguage CurrentLanguage
		{
			get { return current; }
			set
			{
				if (value == current) return;
				SystemLanguage previous = current;
				current = value;
				if (LocaleChanged != null) LocaleChanged(this, new LocaleChangedEventArgs(previous, value));
			}
		}

		public void SetSystemLanguage() { CurrentLanguage = Application.systemLanguage; }
	}
}
