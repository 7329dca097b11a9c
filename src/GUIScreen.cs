// Indexes GUIController.screens; NONE is the default 0 and its slot may be null.
public enum GUIScreen
{
	NONE,
	END_GAME,
	SHOP,
	HOUSE_UPGRADE,
	INTRO,
	MAP,
	IN_HOUSE,
	START,
	OUTRO,
	IN_GAME,
	TREASURES
}
