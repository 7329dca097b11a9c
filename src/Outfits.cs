// Follows Player.outfitsSkins: normall, krolik.
public enum Outfits
{
	NORMAL,
	RABBIT
}
