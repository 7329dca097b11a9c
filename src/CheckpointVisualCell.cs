/*
 * A backed cell whose item, cast to a checkpoint item, learns the row number of the cell it is set
 * on.
 */
using UnityEngine;

public class CheckpointVisualCell : ItemedBackedCell {

    public override void setCell(Cell cl)
    {
        base.setCell(cl);
        ((CheckpointItem)this.item).setRowNumber(cl.getRowNumber());
    }
}
