/*
 * Shows a remaining coin count as plain text.
 */
using UnityEngine;

public class CoinsButton : MonoBehaviour 
{
	public SpriteText remainingCoins;

	public void setRemainingCoins(int coins)
	{
		remainingCoins.Text = coins.ToString();
	}
}
