/*
 * Grants gold on consumption, taking the value from a gold item under the parent content's
 * visualizer when there is one, or else from goldValue.
 */
using UnityEngine;
using System;

public class GoldConsumer : FunctionalConsumer {
    
    public int goldValue = 1;

    public override void consume(Player pl, Environment env, CellDirection dir)
    {
		// find potential gold item
		GoldItem item = transform.parent.GetComponent<CellContent> ().vizualizer.GetComponentInChildren<GoldItem>();
		// A value that is found is written into goldValue and stays there for later calls.
		if (item != null) {
			goldValue = item.getGoldValue ();
		}
		env.increaseGold(pl, goldValue);
	}
}
