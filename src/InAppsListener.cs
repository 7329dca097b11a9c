/// <summary>
/// What the Purchaser reports back to the game (GameEngine implements it).
/// </summary>
public interface InAppsListener
{
	void onInAppsInitialised();
	void onMoneyAdded(int val);
	void onNonConsumablePurchased(ProductsNonConsumable product, int index, string ident = "");
	void onPurchaseFail(string mess);
	void onPurchasesRestored();
	void onPurchasesRestoredFailed();
}
