// Indexes Location.spots; the default 0 is a playable checkpoint node.
public enum LocationType
{
	CHECKPOINT,
	EMPTY
}
