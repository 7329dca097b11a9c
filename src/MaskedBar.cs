/*
 * Moves a mask between two anchor points to show a fill level.
 */
using UnityEngine;

public class MaskedBar : MonoBehaviour {

	public Transform minMaskPos;
	public Transform maxMaskPos;
	public Transform mask;

	public void setFactor(float f){
		// Vector3.Lerp clamps f to 0..1: 0 puts the mask at minMaskPos, 1 at maxMaskPos, 0.5
		// halfway between.
		mask.localPosition=Vector3.Lerp(minMaskPos.localPosition,maxMaskPos.localPosition,f);

	}
}
