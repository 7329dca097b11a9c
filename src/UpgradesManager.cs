using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the pickaxes and specials. Their upgrade levels are saved in PlayerVals' AXE_ID dictionary
/// (item id to level), the ids of every selected item in SELECTED_SPECIALS.
/// </summary>
public class UpgradesManager : MonoBehaviour
{
	public UnlockedItem[] pickaxes;
	public UnlockedItem[] specials;
	public int batteryRequiredLevel = 1;
	public int batteryPrice = 50;
	public int batteryPriceStep = 2;

	protected PlayerVals playerVals;

	public void load(PlayerVals vals, int level)
	{
		playerVals = vals;
		Dictionary<int, int> data = vals.getUpgradesData();
		List<int> sel = vals.getSelectedSpecials();
		foreach (UnlockedItem it in getItems())
		{
			int up;
			data.TryGetValue(it.id, out up);
			it.init(up, sel.Contains(it.id), level);
		}
	}

	public void updateToLevel(int level)
	{
		foreach (UnlockedItem it in getItems())
			it.updateToLevel(level);
	}

	public bool canBatteryUpgrade(int level)
	{
		return level >= batteryRequiredLevel;
	}

	// current is the character's battery value (50 neutral, +1 per upgrade).
	public int getNextBatteryUpgradePrice(int current)
	{
		return batteryPrice + batteryPriceStep * current;
	}

	public UnlockedItem getSelectedPickaxe()
	{
		foreach (UnlockedItem it in pickaxes)
			if (it.isSelected())
				return it;
		return null;
	}

	public List<UnlockedItem> getSelectedSpecials()
	{
		return new List<UnlockedItem>(System.Array.FindAll(specials, it => it.isSelected()));
	}

	// GameEngine.buyUpgrade has already checked and taken the coins.
	public void handleBuy(UnlockedItem it)
	{
		it.upgrade();
		playerVals.getUpgradesData()[it.id] = it.getNextUpgradeLevel();
		playerVals.saveValue(ValueType.AXE_ID);
	}

	// IconsRow.performSelect has already deselected the items this one replaces.
	public void handleSelect(UnlockedItem it)
	{
		it.setSelected();
		List<int> sel = playerVals.getSelectedSpecials();
		sel.Clear();
		foreach (UnlockedItem i in getItems())
			if (i.isSelected())
				sel.Add(i.id);
		playerVals.saveValue(ValueType.SELECTED_SPECIALS);
	}

	protected List<UnlockedItem> getItems()
	{
		List<UnlockedItem> items = new List<UnlockedItem>(pickaxes);
		items.AddRange(specials);
		return items;
	}
}
