using UnityEngine;

public class CheckpointConsumer : FunctionalConsumer {

	/// <summary>
	/// Items are searched on the player's current row, which can differ from the row of this
	/// checkpoint cell.
	/// </summary>
	public override void consume(Player pl, Environment env, CellDirection dir) {
        Debug.Log("Consuming checkpoint!" + Time.time);
        Cell c = pl.getCurrentCell();
		TerrainRow cellRow = c.getRow ();
		// the player could have been placed on the next row which does not contain checkpoint items 
		CheckpointItem[] checkpointItems = cellRow.GetComponentsInChildren<CheckpointItem>();

		for (int k = 0; k < checkpointItems.Length; k++) {
			checkpointItems [k].setOn();
		}
        // inform env we hit checkpoint
        env.handleCheckpointConsumed();
	}
}
