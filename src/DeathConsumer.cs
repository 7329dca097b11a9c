/*
 * Kills the player on consumption unless they wear a cell helmet; in that case this content's
 * inner item is passed along so the helmet is removed.
 */
using UnityEngine;

public class DeathConsumer : FunctionalConsumer {
    public override void consume(Player pl, Environment env, CellDirection dir)
    {
        if (!pl.hasCellHelmet()) {
            Debug.Log("DEATH: " + gameObject.name + " " + Time.time);
            env.handleDied(pl, null);
        } else {
			CellContent cont = this.GetComponentInParent<CellContent> ();
			InnerItem itm = cont.GetComponentInChildren<InnerItem> ();
			pl.removeCellHelmet (itm);
		}
    }
}
