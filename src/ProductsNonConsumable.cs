/// <summary>
/// One-time products; the store id is the lower-case name.
/// </summary>
public enum ProductsNonConsumable
{
	REMOVE_ADS,
	ALL_CHARACTERS
}
