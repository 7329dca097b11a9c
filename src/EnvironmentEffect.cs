// Indexes the clips of the ENVIRONMENT sound bank.
public enum EnvironmentEffect
{
	LIFT,
	AVALANCHE,
	DYNAMITE,
	CHECKPOINT,
	COINS_READY,
	SPIDER_NET,
	CHEER
}
