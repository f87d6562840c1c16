// Stand-in for Unity IAP (a billing service): answers unpaid. A purchase fails unless a test's own
// call to StandInBilling.PayNextPurchase has told it to pay; a paid one keeps its receipt in a file
// under persistentDataPath/Unity/UnityPurchasing, which Initialize hands back on the product.
// Nothing else writes a receipt; restoring restores nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

	public interface IPurchasingModule { }
	public interface IStoreConfiguration { }
	public interface IStoreExtension { }
	public interface IGooglePlayConfiguration : IStoreConfiguration { void SetPublicKey(string key); }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class GooglePlay { public const string Name = "GooglePlay"; }

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (string s in stores) byStore[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		/// <summary>
		/// Always true here; in Unity IAP it depends on what the store reports.
		/// </summary>
		public bool availableToPurchase { get { return true; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
	}

	class GooglePlayConfiguration : IGooglePlayConfiguration
	{
		internal string publicKey;
		public void SetPublicKey(string key) { publicKey = key; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)googlePlay; }
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Takes the Google Play id on every platform and falls back to the product id, where
			// Unity IAP picks the id for the store in use.
			string storeId = storeIDs.FirstOrDefault(s => s.Key == GooglePlay.Name).Value ?? id;
			products.Add(new ProductDefinition { id = id, storeSpecificId = storeId, type = type });
			return this;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	class StoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		internal IStoreListener listener;
		public ProductCollection products { get; } = new ProductCollection();

		/// <summary>
		/// Answers at once with no store dialog. Unpaid gives PaymentDeclined; paid writes the
		/// receipt and calls ProcessPurchase. A Pending result is ignored, where Unity IAP keeps
		/// the purchase pending until confirmed.
		/// </summary>
		public void InitiatePurchase(Product product)
		{
			if (!StandInBilling.paying) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			StandInBilling.paying = false;
			product.transactionID = Guid.NewGuid().ToString();
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
			File.WriteAllText(UnityPurchasing.ReceiptFile(product.definition.id), product.receipt);
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		public void RestoreTransactions(Action<bool> callback) { callback(true); }
	}

	public static class UnityPurchasing
	{
		/// <summary>Keeps its store data under persistentDataPath/Unity/UnityPurchasing, as the real one does.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Reports OnInitialized before returning and never calls OnInitializeFailed, where
			// Unity IAP answers later and can fail.
			StoreController controller = new StoreController { listener = listener };
			foreach (ProductDefinition d in builder.products)
			{
				string file = ReceiptFile(d.id);
				controller.products.all.Add(new Product { definition = d, receipt = File.Exists(file) ? File.ReadAllText(file) : null });
			}
			listener.OnInitialized(controller, controller);
		}

		internal static string ReceiptFile(string productId)
		{
			string folder = Path.Combine(Application.persistentDataPath, "Unity", "UnityPurchasing");
			Directory.CreateDirectory(folder);
			return Path.Combine(folder, productId + ".receipt");
		}
	}

	/// <summary>Not part of Unity IAP: the only way to make the stand-in pay, for a test's own call.</summary>
	public static class StandInBilling
	{
		internal static bool paying;
		public static void PayNextPurchase() { paying = true; }

	}
}

namespace UnityEngine.Purchasing.Security
{
	/// <summary>Receipt validation; the game only imports the namespace.</summary>
	static class ReceiptValidation { }
}
