/*
 * Shows a plus-signed coin amount, or blank text for zero, and animates its panel in on Start.
 */
using UnityEngine;

public class CoinObject : MonoBehaviour
{
	public UIPanel panel;
	public SpriteText val;

	public void init(int v)
	{
		if (v == 0)
			val.Text = string.Empty;
		else
			val.Text = "+" + v;
	}

	void Start()
	{
		panel.BringIn();
	}
}
