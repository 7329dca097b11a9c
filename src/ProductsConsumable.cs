/// <summary>
/// Coin packs; the store id is the lower-case name.
/// </summary>
public enum ProductsConsumable
{
	COINS_SMALL,
	COINS_MEDIUM,
	COINS_BIG
}
