/*
 * Shows a coin count and a daily income, pulses panels on demand, and sets an income bar's width
 * as a fraction of the width it had in Awake.
 */
using UnityEngine;

public class CoinsBar : GameScreen
{
	public SpriteText coinsLabel;

	public SpriteText dailyIncome;

	public Transform dailyIncomeObject;

	public Transform[] dailyIncomePositions;

	public PackedSprite incomeBar;
	/// <summary>
	/// Taken once in Awake. setIncomeFactor scales from this value rather than the current width,
	/// so repeated calls do not compound.
	/// </summary>
	protected float baseWidth;
	protected UIPanel coinsPanel;
	public UIPanel dailyPanel;

	void Awake()
	{
		if (incomeBar != null)
			baseWidth = incomeBar.width;

		if (coinsLabel != null)
		{
			// punch uses this panel, so coinsLabel's object needs a UIPanel before punch or
			// updateValue with bring true is called.
			coinsPanel = coinsLabel.GetComponent<UIPanel>();
		}
	}

	public void punchDaily()
	{
		dailyPanel.BringIn();
	}

	public void updateValue(int val, int daily, bool bring = false)
	{
		coinsLabel.Text = val.ToString();

		if (dailyIncome != null) {
			string txt = daily.ToString ();

			dailyIncome.Text = txt;
		}

		if (bring)
		{
			punch();
		}
	}

	public void punch()
	{
		coinsPanel.BringIn();
	}

	public void setIncomeFactor(float val)
	{
		val = Mathf.Clamp01(val);
		incomeBar.SetSize(baseWidth * val, incomeBar.height);
	}
}
