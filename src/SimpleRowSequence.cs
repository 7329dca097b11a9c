using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks each cell at random, weighted by the CellProbability components on this object and its
/// children.
/// </summary>
public class SimpleRowSequence : RowSequence
{
	public CellContentType[] killingTypes = { CellContentType.DEATH, CellContentType.STONE };

	protected CellProbability[] probabilities;

	protected override List<CellContentType> getContentsList(int number, List<TerrainRow> prevRows)
	{
		List<CellContentType> returned = new List<CellContentType>();
		for(int i = 0; i < number; i++)
		{
			CellContentType type = getRandomType();
			// A random cell right after a killing cell is turned into ground.
			if(i > 0 && isKillingType(returned[i - 1]))
				type = CellContentType.GROUND;
			returned.Add(type);
		}
		return returned;
	}

	/// <summary>
	/// Roulette over the cumulative bases; probabilities need not sum to 1.
	/// </summary>
	protected CellContentType getRandomType()
	{
		if(probabilities == null)
		{
			probabilities = GetComponentsInChildren<CellProbability>();
			float baseVal = 0;
			for(int i = 0; i < probabilities.Length; i++)
			{
				probabilities[i].setBaseOn(baseVal);
				baseVal = probabilities[i].getBaseValue();
			}
		}
		float r = Random.value * probabilities[probabilities.Length - 1].getBaseValue();
		for(int i = 0; i < probabilities.Length; i++)
		{
			if(r < probabilities[i].getBaseValue())
				return probabilities[i].cellType;
		}
		return probabilities[probabilities.Length - 1].cellType;
	}

	protected bool isKillingType(CellContentType t)
	{
		return System.Array.IndexOf(killingTypes, t) >= 0;
	}
}
