/// <summary>
/// Its only member is NONE, meaning no special line.
/// </summary>
public enum SpecialLine
{
	NONE
}
