// Indexes the clips of the MUSIC sound bank.
public enum MusicType
{
	BOSS_TALK,
	BOSS_FIGHT,
	DEFAULT,
	LEVEL1
}
