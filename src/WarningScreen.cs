using UnityEngine;
using System.Collections;
using GameToolkit.Localization;

public class WarningScreen : GameScreen
{
	public SpriteText label;
	public LocalizedEZGUILabel labelTxt;
	public Color redColor;
	public WarningType currentType;
	public LocalizedText[] warnings;
	protected Coroutine hideCoroutine;

	public void showWarning(WarningType type, float timeout, bool red = false)
	{
		currentType = type;
		// The warnings array is indexed by the enum value, so its order must match WarningType.
		showText(warnings[(int)type].Value, timeout, red);
	}

	public void showText(string txt, float timeout, bool red = false)
	{
		labelTxt.setLocalizedText(txt);

		if (red)
			label.SetColor(redColor);
		else
			label.SetColor(Color.white);

		show();

		// A timeout of zero or less leaves the warning up until hidden elsewhere. An earlier
		// warning's pending hide is dropped so it cannot hide this one.
		if (hideCoroutine != null)
			StopCoroutine(hideCoroutine);
		if (timeout > 0)
			hideCoroutine = StartCoroutine(scheduledHide(timeout));
	}

	protected IEnumerator scheduledHide(float t)
	{
		yield return new WaitForSeconds(t);
		hide();
	}
}
