/*
 * Shows a percentage and a price on a coins-style bar, and moves the bar depending on whether an
 * upgrade is offered. It also runs a hint panel that closes itself on a timer. setValue restores
 * the upgrade object's scale once updates stop arriving.
 */
using System.Collections;
using UnityEngine;

public class BatteryBar : CoinsBar
{
	public GameObject upgradeObj;
	public Transform canUpgradePos;
	public Transform cannotUpgradePos;
	public Transform barTransform;
	public Transform lockedPos;
	public Transform unlockedPos;
	public UIPanel hintPanel;
	protected float lastUpdateTime;
	protected Coroutine hideHintCoroutine;

	public void setValue(int val, int price, bool canUpgr, bool showHin = false)
	{
		coinsLabel.Text = val + "%";
		dailyIncome.Text = price.ToString();

		setCanUpgrade(canUpgr);

		// The percent becomes a width factor from 0 to 1: 75 gives 0.75. CoinsBar clamps anything
		// outside that range.
		setIncomeFactor(val * 1.0f / 100);

		if (showHin)
		{
		}

		lastUpdateTime = Time.time;
		// Each call resets the clock. The delayed check resets the scale only if no newer call
		// came in the last 0.6 s. With calls at 0 and 0.3 s, the check at 0.7 s sees 0.4 s and
		// skips; the check at 1.0 s sees 0.7 s and resets.
		StartCoroutine(scheduledSetScale(.7f));
	}

	IEnumerator scheduledSetScale(float t)
	{
		yield return new WaitForSeconds(t);
		if (Time.time - lastUpdateTime > .6f)
			upgradeObj.transform.localScale = Vector3.one;
	}

	public void showHint()
	{
		hintPanel.BringIn();
		// The hint dismisses itself 5.5 s after the latest showHint, even if hideHint was already
		// called.
		if (hideHintCoroutine != null)
			StopCoroutine(hideHintCoroutine);
		hideHintCoroutine = StartCoroutine(scheduledHideHint(5.5f));
	}

	public void hideHint()
	{
		hintPanel.Dismiss();
	}

	IEnumerator scheduledHideHint(float t)
	{
		yield return new WaitForSeconds(t);
		hintPanel.Dismiss();
	}

	protected void setCanUpgrade(bool flag)
	{
		upgradeObj.SetActive(flag);
		barTransform.localPosition = flag ? canUpgradePos.localPosition : cannotUpgradePos.localPosition;
	}
}
