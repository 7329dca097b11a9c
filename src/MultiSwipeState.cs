/// <summary>
/// Swipe and press input outcomes; NONE is the default value zero.
/// </summary>
public enum MultiSwipeState
{
	NONE,
	LEFT,
	RIGHT,
	UP,
	DOWN,
	PRESSED,
	SWIPPED_UP,
	SWIPPED_DOWN
}
