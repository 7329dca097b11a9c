/*
 * A visualizer manager that uses the same visual cell prefab however many digs were done.
 */
using UnityEngine;
using PathologicalGames;

public class SimpleVisualizerManager : VisualizerManager {

	public Transform visualizerPrefab;

	protected override Transform getVisualizerPrefab(int digs)
    {
        return visualizerPrefab;
    }
}
