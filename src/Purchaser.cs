/*
 * Connects the game to Unity IAP. init registers each product enum and starts initialisation, and
 * OnInitialized later stores controller and extensions. buy, getPrice and RestorePurchases need
 * those before they reach the store. Store results come back through ProcessPurchase and
 * OnPurchaseFailed and are passed on to the InAppsListener.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's in-app purchases on Unity IAP. Store ids are the lower-case product names. Coins are
/// credited and one-time products granted only from a successful ProcessPurchase of the store.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	// coins credited per ProductsConsumable, by enum value
	public int[] coinsForProduct = new int[] { 500, 1500, 5000 };

	protected IStoreController controller;
	protected IExtensionProvider extensions;
	/// <summary>
	/// Set before the early return, so calling init again only swaps the listener.
	/// </summary>
	protected InAppsListener listener;

	public void init(InAppsListener l)
	{
		this.listener = l;
		if (this.IsInitialized())
			return;
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (ProductsConsumable p in Enum.GetValues(typeof(ProductsConsumable)))
			builder.AddProduct(getId(p), ProductType.Consumable);
		foreach (ProductsNonConsumable p in Enum.GetValues(typeof(ProductsNonConsumable)))
			builder.AddProduct(getId(p), ProductType.NonConsumable);
		// Returns at once; until OnInitialized runs, buy fails through the listener and prices
		// read empty, and a failed initialisation leaves it so.
		UnityPurchasing.Initialize(this, builder);
	}

	public bool IsInitialized()
	{
		return this.controller != null && this.extensions != null;
	}

	/// <summary>
	/// Enum.ToString yields the member name, so COINS_SMALL maps to coins_small.
	/// </summary>
	static string getId(Enum p)
	{
		return p.ToString().ToLower();
	}

	public void buyConsumable(ProductsConsumable p)
	{
		this.buy(getId(p));
	}

	public void buyNonConsumable(ProductsNonConsumable p)
	{
		this.buy(getId(p));
	}

	protected void buy(string id)
	{
		Product product = this.IsInitialized() ? this.controller.products.WithID(id) : null;
		if (product != null && product.availableToPurchase)
		{
			Debug.Log("Purchasing product: " + id);
			this.controller.InitiatePurchase(product);
		}
		else
		{
			this.listener.onPurchaseFail("Product not available: " + id);
		}
	}

	public string getProductPrice(ProductsConsumable p)
	{
		return this.getPrice(getId(p));
	}

	public string getProductPrice(ProductsNonConsumable p)
	{
		return this.getPrice(getId(p));
	}

	protected string getPrice(string id)
	{
		Product product = this.IsInitialized() ? this.controller.products.WithID(id) : null;
		return product != null ? product.metadata.localizedPriceString : "";
	}

	public void RestorePurchases()
	{
		if (!this.IsInitialized())
			return;
		// Uses the Apple extension; its bool result picks which listener method runs.
		this.extensions.GetExtension<IAppleExtensions>().RestoreTransactions(ok =>
		{
			Debug.Log("Restore purchases: " + ok);
			if (ok)
				this.listener.onPurchasesRestored();
			else
				this.listener.onPurchasesRestoredFailed();
		});
	}

	public void OnInitialized(IStoreController c, IExtensionProvider e)
	{
		Debug.Log("Purchases initialised");
		this.controller = c;
		this.extensions = e;
		this.listener.onInAppsInitialised();
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Only logs: the listener hears nothing and IsInitialized stays false.
		Debug.Log("Purchases initialisation failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string id = args.purchasedProduct.definition.id;
		// The coin amount is looked up by enum value: coins_medium is value 1, so 1500 coins with
		// the default table.
		foreach (ProductsConsumable p in Enum.GetValues(typeof(ProductsConsumable)))
			if (getId(p) == id)
				this.listener.onMoneyAdded(this.coinsForProduct[(int)p]);
		foreach (ProductsNonConsumable p in Enum.GetValues(typeof(ProductsNonConsumable)))
			if (getId(p) == id)
				this.listener.onNonConsumablePurchased(p, (int)p, id);
		// Complete finishes the transaction even when the id matched no enum member and nothing
		// was granted.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
		// The listener gets the reason's enum name, not the product id.
		this.listener.onPurchaseFail(reason.ToString());
	}
}
