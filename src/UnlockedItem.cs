using UnityEngine;

/// <summary>
/// A pickaxe or special of the house-upgrade screen. prices[n] is the price of buy n (0 = the
/// first buy, later ones upgrade); it can be bought once the player level reaches requiredLevel.
/// </summary>
public class UnlockedItem : MonoBehaviour
{
	public int id;
	public UpgradeItemType upgradeItemType;
	public int[] prices = new int[] { 100 };
	public int requiredLevel = 1;
	public string description;
	public GameObject miniature;
	public ButtonState state;

	protected int upgradeLevel;
	protected bool selected;
	protected int playerLevel;

	public void init(int upgrade, bool sel, int level)
	{
		upgradeLevel = upgrade;
		selected = sel;
		updateToLevel(level);
	}

	public void updateToLevel(int level)
	{
		playerLevel = level;
		updateState();
	}

	public void upgrade()
	{
		upgradeLevel++;
		updateState();
	}

	public void setSelected()
	{
		selected = true;
		updateState();
	}

	public void handleDeselected()
	{
		selected = false;
		updateState();
	}

	// Selected wins over a further upgrade; an owned item with no upgrade left is BOUGHT.
	protected void updateState()
	{
		if (isLocked())
			state = ButtonState.LOCKED;
		else if (selected)
			state = ButtonState.SELECTED;
		else if (upgradeLevel < prices.Length)
			state = ButtonState.AVAILABLE;
		else
			state = ButtonState.BOUGHT;
	}

	public int getBuyPrice()
	{
		return prices[Mathf.Min(upgradeLevel, prices.Length - 1)];
	}

	public string getDescription()
	{
		return description;
	}

	public int getNextUpgradeLevel()
	{
		return upgradeLevel;
	}

	public int getRequiredLevel()
	{
		return requiredLevel;
	}

	public bool isLocked()
	{
		return playerLevel < requiredLevel;
	}

	public bool isSelected()
	{
		return selected;
	}
}
