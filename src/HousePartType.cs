// Indexes House.parts.
public enum HousePartType
{
	MAIN
}
