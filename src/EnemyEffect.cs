// Indexes the clips of the ENEMY sound bank.
public enum EnemyEffect
{
	MOLE_FALL
}
