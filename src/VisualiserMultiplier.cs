/*
 * Pairs a dig-count threshold with the visual cell prefab used while the dig count is below that
 * threshold.
 */
using UnityEngine;

public class VisualiserMultiplier : MonoBehaviour {

	public int requiredDigs;
	public Transform visualizerPrefab;

}
