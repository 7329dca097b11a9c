// Indexes ShopScreen.applyButtons.
public enum ApplyButton
{
	BUY_PACK,
	PLAY,
	SELECT,
	LIKE,
	BUY
}
