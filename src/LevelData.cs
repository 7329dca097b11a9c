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

	public bool hasUnlockedCheckpoint(int idx)
	{
		return consumedCheckpoints.Contains(idx);
	}
}
