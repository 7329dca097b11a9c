/*
 * Shows a plus-signed coin amount and animates its panel in.
 */
using UnityEngine;

public class CoinsNotif : MonoBehaviour
{
	public SpriteText val;
	public UIPanel pan;

	public virtual void showValue(int v)
	{
		val.Text = "+" + v;
		pan.BringIn();
	}
}
