// Indexes HousePart.anims.
public enum HousePartState
{
	OPEN,
	IDLE
}
