// The default value 0 is the start state, so NORMAL comes first.
public enum PlayerState
{
	NORMAL,
	SLIDING,
	IMPRISONED,
	FALLING
}
