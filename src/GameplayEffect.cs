// Indexes the clips of the GAMEPLAY_EFFECT sound bank.
public enum GameplayEffect
{
	APPLAUSE,
	GOLD_COLLECT,
	DIE,
	FANFARE,
	ENERGY_COLLECT
}
