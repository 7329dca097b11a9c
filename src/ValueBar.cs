/*
 * Moves a mask between two local positions in proportion to a value: 0 puts it at minPosition and
 * 1 at maxPosition. Vector3.Lerp clamps values outside that range.
 */
using UnityEngine;

public class ValueBar : GameScreen
{
	public Transform minPosition;
	public Transform maxPosition;

	public Transform mask;

	public virtual void updateStripe(float value)
	{
		mask.transform.localPosition = Vector3.Lerp(minPosition.localPosition, maxPosition.localPosition, value);
	}
}
