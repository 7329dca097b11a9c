// Stands in for Unity IAP (UnityEngine.Purchasing) as a billing stand-in that answers unpaid: initialization
// succeeds with the configured products (each priced DefaultPrice), every purchase ends in OnPurchaseFailed, and a
// restore finds nothing. Only a test may make one purchase pay, by setting StandardPurchasingModule.TestPaysNext.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum InitializationFailureReason { }
	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IPurchasingModule { }

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public ProductMetadata(string price) { localizedPriceString = price; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it depends on what the store reports for the
		/// product.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		internal Product(ProductDefinition d, ProductMetadata m) { definition = d; metadata = m; }
	}

	public class ProductCollection
	{
		readonly List<Product> list;
		internal ProductCollection(List<Product> l) { list = l; }
		public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public const string DefaultPrice = "$0.99";

		// test hook: a test sets it to make the next purchase pay (ProcessPurchase); it clears itself on use
		public static bool TestPaysNext;

		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		/// <summary>
		/// Both module arguments are ignored here; in Unity IAP the modules choose the store that
		/// is used.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var list = new List<Product>();
			foreach (ProductDefinition d in builder.products)
				list.Add(new Product(d, new ProductMetadata(StandardPurchasingModule.DefaultPrice)));
			var store = new Store(listener, new ProductCollection(list));
			// Unity IAP reports initialization later and asynchronously; here OnInitialized runs
			// before Initialize returns.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions
		{
			readonly IStoreListener listener;
			public ProductCollection products { get; private set; }

			public Store(IStoreListener l, ProductCollection p) { listener = l; products = p; }

			public void InitiatePurchase(Product product)
			{
				if (StandardPurchasingModule.TestPaysNext)
				{
					StandardPurchasingModule.TestPaysNext = false;
					// The returned PurchaseProcessingResult is ignored, and both outcomes run
					// inside InitiatePurchase; in Unity IAP the result comes later, and a Pending
					// result keeps the purchase open.
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				}
				else
				{
					Debug.Log("Store: purchase of " + product.definition.id + " not paid");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				}
			}

			public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default; }

			// the store holds no earlier purchases
			public void RestoreTransactions(Action<bool> callback) { callback(true); }
		}
	}
}
