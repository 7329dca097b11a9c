// Indexes ShopElement.backs; the default 0 is a plain character, not the pack.
public enum ElementPopularity
{
	NORMAL,
	PACK
}
