using UnityEngine;

public class ChangingVisualizerManager : VisualizerManager {
	public VisualiserMultiplier[] visualizerMultipliers;

	/// <summary>
	/// Picks the first stage whose requiredDigs is above the dig count. Stages should be ordered by
	/// ascending requiredDigs. Past the last stage, the last prefab is kept.
	/// </summary>
	protected override Transform getVisualizerPrefab(int digs){
		for (int i = 0; i < visualizerMultipliers.Length; i++) {
			if (digs < visualizerMultipliers [i].requiredDigs) {
				return visualizerMultipliers [i].visualizerPrefab;
			}
		}
		return visualizerMultipliers[visualizerMultipliers.Length-1].visualizerPrefab;
	}

	public override void onDigged(int done, Player pl, Environment env, CellDirection dir){
		// signal the last visualized that it is clearing
		currentCell.onDigged (done, pl, env, dir);

		// get reference to clearing visualized
		Cell cell = currentCell.getCell ();

		// clear it
		currentCell.clear ();

		// spawn a new one
		currentCell = spawnVisualizer (getVisualizerPrefab(done));
		// The replacement visual must be bound to the same cell, otherwise cell-based lookups
		// fail.
		currentCell.setCell (cell);
	}
}
