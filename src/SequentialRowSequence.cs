using System.Collections.Generic;

/// <summary>
/// Row k of the run is a full row of types[k], repeating when toGenerate exceeds types.Length.
/// </summary>
public class SequentialRowSequence : RowSequence
{
	public CellContentType[] types;

	protected override List<CellContentType> getContentsList(int number, List<TerrainRow> prevRows)
	{
		List<CellContentType> returned = new List<CellContentType>();
		for(int i = 0; i < number; i++)
			returned.Add(types[generatedRows % types.Length]);
		return returned;
	}
}
