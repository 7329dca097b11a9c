// The default value 0 is live during the intro, so MAIN_MENU comes first.
public enum GameState
{
	MAIN_MENU,
	HOW_TO_PLAY,
	WAIT_FOR_TAP,
	END,
	PLAYING
}
