/*
 * Asset that maps languages to materials; the serialized item array, starting with one slot, is
 * what the base class reads through LocaleItems.
 */
using UnityEngine;
using System;

namespace GameToolkit.Localization
{
	[CreateAssetMenu (fileName = "LocalizedMaterial", menuName = "GameToolkit/Localization/Material")]
	public class LocalizedMaterial : LocalizedAsset<Material>
	{
		[Serializable]
		private class TextureLocaleItem : LocaleItem<Material>
		{
		}
		
		[SerializeField]
		private TextureLocaleItem[] m_LocaleItems = new TextureLocaleItem[1];

		public override LocaleItemBase[] LocaleItems
		{
			get
			{
				return m_LocaleItems;
			}
		}
	}
}
