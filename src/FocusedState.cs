/// <summary>
/// Two phases of a focus transition: bringing in, then out.
/// </summary>
public enum FocusedState
{
	BringingIn,
	BringingOut
}
