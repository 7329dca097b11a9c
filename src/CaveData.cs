/*
 * Tracks one cave carved through generated rows. init picks a randomized start cell, and
 * checkSpawnEmpty is then called for each cell, row by row, to ask whether the cave claims it. The
 * cave runs its CaveDescriptor array in order and is finished after the last one ends.
 */
using UnityEngine;

public class CaveData : MonoBehaviour
{
	public int maxStartDiffX = 3;
	public int maxStartDiffY = 3;

	public float enemyProbability = 1f;

	public CaveDescriptor[] descriptors;

	protected bool finished;

	protected int startIndexX;
	protected int startIndexY;

	protected int activeDescriptor;

	protected int lastCellIndex = -1;

	public void init(int startIndX,int startIndY)
	{
		lastCellIndex = -1;
		finished = false;

		// With maxStartDiffX 3 the offset is 0..6 minus 3, so -3..+3; the Min keeps Random.value
		// of 1 from giving 7.
		startIndexX = startIndX + Mathf.Min((int)(Random.value * (2f * maxStartDiffX + 1f)), 2 * maxStartDiffX) - maxStartDiffX;
		startIndexY = startIndY + (int)(Random.value * maxStartDiffY + 1);

		activeDescriptor = 0;
	}

	public bool checkSpawnEmpty(int xind,int yind,out bool enemy)
	{
		enemy = false;

		if(!isActive())
		{
			if(xind == startIndexX && yind == startIndexY)
			{
				lastCellIndex = xind;

				descriptors[activeDescriptor].startGenerate(xind,yind);

				if(Random.value < enemyProbability)
					enemy = true;
				
				return descriptors[activeDescriptor].checkGenerate(xind,yind);
			}
		}
		else
		{
			if(!isFinished())
			{
				if(activeDescriptor < descriptors.Length)
				{
					if(descriptors[activeDescriptor].checkGenerate(xind,yind))
						return true;

					if(descriptors[activeDescriptor].hasEnded())
					{
						activeDescriptor ++;

						if(activeDescriptor >= descriptors.Length)
							finished = true;
						else
							descriptors[activeDescriptor].startGenerate(lastCellIndex,yind + 1);
					}
				}
			}
		}
			
		return false;
	}

	public bool isFinished()
	{
		return finished;
	}

	public bool isActive()
	{
		return lastCellIndex != -1 && !finished;
	}
	
}
