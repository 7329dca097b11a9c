// Stands in for GameToolkit.Localization's localized assets (LocaleItemBase, LocaleItem<T>, LocalizedAssetBase,
// LocalizedAsset<T>, LocalizedText, LocalizedTextAsset): per-language values whose Value follows the current
// language, falling back to the first item.
using System;
using UnityEngine;

namespace GameToolkit.Localization
{
	[Serializable]
	public abstract class LocaleItemBase
	{
		[SerializeField] SystemLanguage m_Language = SystemLanguage.English;

		public SystemLanguage Language { get { return m_Language; } set { m_Language = value; } }
		public abstract object ObjectValue { get; set; }
	}

	[Serializable]
	public class LocaleItem<T> : LocaleItemBase where T : class
	{
		[SerializeField] T m_Value;

		public LocaleItem() { }
		public LocaleItem(SystemLanguage language, T value) { Language = language; m_Value = value; }

		public override object ObjectValue { get { return m_Value; } set { m_Value = (T)value; } }
	}

	public abstract class LocalizedAssetBase : ScriptableObject
	{
		public abstract LocaleItemBase[] LocaleItems { get; }
	}

	public abstract class LocalizedAsset<T> : LocalizedAssetBase where T : class
	{
		LocaleItemBase[] assigned;

		// gives the asset its items in code (the scene builder's stand-in for the serialized items)
		public void SetLocaleItems(params LocaleItem<T>[] items) { assigned = items; }

		public T Value
		{
			get
			{
				LocaleItemBase[] items = assigned ?? LocaleItems;
				if (items == null || items.Length == 0) return null;
				SystemLanguage lang = Localization.Instance.CurrentLanguage;
				foreach (LocaleItemBase item in items)
					if (item != null && item.Language == lang) return (T)item.ObjectValue;
				return items[0] != null ? (T)items[0].ObjectValue : null;
			}
		}

		public static implicit operator T(LocalizedAsset<T> asset) { return asset != null ? asset.Value : null; }
	}

	public class LocalizedText : LocalizedAsset<string>
	{
		[Serializable] class StringLocaleItem : LocaleItem<string> { }

		[SerializeField] StringLocaleItem[] m_LocaleItems = new StringLocaleItem[1];

		public override LocaleItemBase[] LocaleItems { get { return m_LocaleItems; } }
	}

	public class LocalizedTextAsset : LocalizedAsset<TextAsset>
	{
		[Serializable] class TextAssetLocaleItem : LocaleItem<TextAsset> { }

		[SerializeField] TextAssetLocaleItem[] m_LocaleItems = new TextAssetLocaleItem[1];

		public override LocaleItemBase[] LocaleItems { get { return m_LocaleItems; } }
	}
}
