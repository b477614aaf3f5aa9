// Stands in for the StoreKit in-app purchase plugin (StoreKitBinding, StoreKitManager, StoreKitProduct,
// StoreKitTransaction). Billing answers unpaid: the products asked for are reported back (price from the
// STOREKIT_PRICE setting, else empty), payments are allowed, and every purchase fails; only a test's own
// call (StoreKitManager.CompletePurchaseForTest) raises a success.
using System;
using System.Collections.Generic;
using UnityEngine;

public class StoreKitProduct
{
	public string productIdentifier;
	public string price;
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public string base64EncodedTransactionReceipt;
}

public static class StoreKitBinding
{
	public static bool canMakePayments() { return true; }

	public static void requestProductData(string[] ids)
	{
		List<StoreKitProduct> products = new List<StoreKitProduct>();
		foreach (string id in ids)
			products.Add(new StoreKitProduct { productIdentifier = id, price = Environment.GetEnvironmentVariable("STOREKIT_PRICE") ?? "" });
		StoreKitManager.ProductsReceived(products);
	}

	public static void purchaseProduct(string id, int quantity)
	{
		StoreKitManager.PurchaseFailed("Payments are not available: " + id + " was not bought");
	}

	public static void restoreCompletedTransactions()
	{
		StoreKitManager.RestoreFinished();
	}
}

public class StoreKitManager : PluginManager<StoreKitManager>
{
	public static event Action<List<StoreKitProduct>> productListReceivedEvent;
	public static event Action<string> productListRequestFailedEvent;
	public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> restoreTransactionsFailedEvent;
	public static event Action restoreTransactionsFinishedEvent;

	internal static void ProductsReceived(List<StoreKitProduct> products) { Later(() => productListReceivedEvent?.Invoke(products)); }
	internal static void PurchaseFailed(string error) { Later(() => purchaseFailedEvent?.Invoke(error)); }
	internal static void RestoreFinished() { Later(() => restoreTransactionsFinishedEvent?.Invoke()); }

	/// <summary>For tests only: reports the product as bought, at once, to the listeners of the scene still running
	/// (a reset scene's listeners stay subscribed to these static events).</summary>
	public static void CompletePurchaseForTest(string productId)
	{
		foreach (Action<StoreKitTransaction> listener in purchaseSuccessfulEvent?.GetInvocationList() ?? new Delegate[0])
			if (!(listener.Target is UnityEngine.Object o) || o != null)
				listener(new StoreKitTransaction { productIdentifier = productId, base64EncodedTransactionReceipt = "" });
	}
}
