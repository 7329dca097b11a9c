using System.Collections.Generic;

/// <summary>
/// The checkpoints of one world the player has reached; saved through PlayerVals' CHECKPOINT slot.
/// </summary>
public class LevelData
{
	public int level;
	public List<int> consumedCheckpoints = new List<int>();

	public LevelData(int lev)
	{
		level = lev;
	}

	public void addUnlockedCheckpoint(int idx)
	{
		if (!consumedCheckpoints.Contains(idx))
			consumedCheckpoints.Add(idx);
	}

	// A world's checkpoint 0 (its top) counts as reached once the world has data.
	public bool hasUnlockedCheckpoint(int idx)
	{
		return idx == 0 || consumedCheckpoints.Contains(idx);
	}
}
