// Indexes the clips of the PLAYER sound bank.
public enum PlayerEffect
{
	GROUND_HIT,
	DIG,
	SCREAMY
}
