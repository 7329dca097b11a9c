// Indexes Boss.animDefines; the default 0 must not be ATTACK.
public enum BossState
{
	TALKING,
	ATTACK,
	DEFEATED
}
