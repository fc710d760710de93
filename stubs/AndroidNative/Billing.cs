// Stand-in for the Android Native plugin's Google Play in-app billing: connects, lists the products
// the game added, and answers every purchase unpaid. The inventory holds a purchase only when a
// test records one with RecordPurchaseForTest. Answers arrive on the next frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GoogleProductTemplate {
	public string SKU;
	public string Title;
	public string Price;
	public string PriceCurrencyCode;
}

public class GooglePurchaseTemplate {
	public string SKU;
	public string OriginalJson;
	public string Signature;
}

public class BillingResult {
	public const int RESPONSE_OK = 0;
	public const int RESPONSE_NOT_PAID = 1;
	public const int RESPONSE_ERROR = 6;

	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message, GooglePurchaseTemplate purchase = null) {
		this.response = response;
		this.message = message;
		this.purchase = purchase;
	}

	public bool isSuccess { get { return response == RESPONSE_OK; } }
}

public class AndroidInventory {
	public List<GoogleProductTemplate> Products = new List<GoogleProductTemplate>();
	public List<GooglePurchaseTemplate> Purchases = new List<GooglePurchaseTemplate>();

	public bool IsProductPurchased(string sku) {
		return Purchases.Exists(p => p.SKU == sku);
	}

	public GoogleProductTemplate GetProductDetails(string sku) {
		return Products.Find(p => p.SKU == sku);
	}
}

public class AndroidInAppPurchaseManager {
	static AndroidInAppPurchaseManager client;
	public static AndroidInAppPurchaseManager Client {
		get { if (client == null) client = new AndroidInAppPurchaseManager(); return client; }
	}

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	public bool IsConnected { get; private set; }
	public AndroidInventory Inventory = new AndroidInventory();

	public void AddProduct(string sku) {
		if (Inventory.GetProductDetails(sku) != null) return;
		GoogleProductTemplate product = new GoogleProductTemplate();
		product.SKU = sku;
		product.Title = sku;
		// A stand-in price list: 0.99, 1.99, 2.99... in the order the products were added.
		product.Price = (Inventory.Products.Count + 0.99).ToString("0.00", CultureInfo.InvariantCulture);
		product.PriceCurrencyCode = "USD";
		Inventory.Products.Add(product);
	}

	public void Connect() {
		Later(() => {
			IsConnected = true;
			EngineHost.Log("Billing: connected");
			if (ActionBillingSetupFinished != null) ActionBillingSetupFinished(new BillingResult(BillingResult.RESPONSE_OK, "connected"));
		});
	}

	public void RetrieveProducDetails() {
		Later(() => {
			BillingResult result = IsConnected
				? new BillingResult(BillingResult.RESPONSE_OK, Inventory.Products.Count + " products")
				: new BillingResult(BillingResult.RESPONSE_ERROR, "billing not connected");
			if (ActionRetrieveProducsFinished != null) ActionRetrieveProducsFinished(result);
		});
	}

	public void Purchase(string sku, string developerPayload) {
		EngineHost.Log("Billing: purchase " + sku + (IsConnected ? " - not paid" : " - refused, billing not connected"));
		// developerPayload is ignored, and OriginalJson and Signature stay null, whereas a Google
		// Play purchase carries the payload and signed JSON.
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = sku;
		BillingResult result = IsConnected
			? new BillingResult(BillingResult.RESPONSE_NOT_PAID, "purchase not paid", purchase)
			: new BillingResult(BillingResult.RESPONSE_ERROR, "billing not connected", purchase);
		Later(() => {
			if (ActionProductPurchased != null) ActionProductPurchased(result);
		});
	}

	public void Consume(string sku) {
		Later(() => {
			GooglePurchaseTemplate purchase = Inventory.Purchases.Find(p => p.SKU == sku);
			BillingResult result;
			if (purchase != null) {
				Inventory.Purchases.Remove(purchase);
				EngineHost.Log("Billing: consumed " + sku);
				result = new BillingResult(BillingResult.RESPONSE_OK, "consumed", purchase);
			}
			else {
				GooglePurchaseTemplate missing = new GooglePurchaseTemplate();
				missing.SKU = sku;
				result = new BillingResult(BillingResult.RESPONSE_ERROR, "item not owned", missing);
			}
			if (ActionProductConsumed != null) ActionProductConsumed(result);
		});
	}

	// For tests only: puts a purchase of sku into the inventory (the game still checks its signature).
	public static void RecordPurchaseForTest(string sku, string originalJson = null, string signature = "") {
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = sku;
		purchase.OriginalJson = originalJson != null ? originalJson : "{\"productId\":\"" + sku + "\"}";
		purchase.Signature = signature;
		Client.Inventory.Purchases.Add(purchase);
	}

	static void Later(Action action) {
		AndroidNativeStandIn.Later(action);
	}

	internal static void ResetState() {
		client = null;
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		ActionProductPurchased = null;
		ActionProductConsumed = null;
	}
}
