// Stand-in for the Android billing plug-in. The store connects at once; a purchase answers unpaid
// (user cancelled) unless a test's own call sets PaysForPurchases, and then it goes into the inventory.
using System;
using System.Collections.Generic;

public class AndroidInAppPurchaseManager
{
	static AndroidInAppPurchaseManager s_instance;

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;

	public static AndroidInAppPurchaseManager Instance
	{
		get { return s_instance ?? (s_instance = new AndroidInAppPurchaseManager()); }
	}

	public bool IsConnected { get; private set; }
	public bool PaysForPurchases { get; set; }
	public AndroidInventory Inventory { get; } = new AndroidInventory();

	public void LoadStore()
	{
		IsConnected = true;
		ActionBillingSetupFinished?.Invoke(new BillingResult(BillingResult.OK, "Setup successful."));
	}

	public void RetrieveProducDetails()
	{
		ActionRetrieveProducsFinished?.Invoke(new BillingResult(BillingResult.OK, "Inventory refresh done."));
	}

	public void Purchase(string SKU)
	{
		if (!PaysForPurchases)
		{
			ActionProductPurchased?.Invoke(new BillingResult(BillingResult.USER_CANCELED, "User canceled."));
			return;
		}
		// The purchase gets no signature here, unlike Google Play purchases, which come signed.
		var purchase = new GooglePurchaseTemplate { SKU = SKU, token = Guid.NewGuid().ToString() };
		Inventory.Purchases.Add(purchase);
		ActionProductPurchased?.Invoke(new BillingResult(BillingResult.OK, "Success.") { purchase = purchase });
	}

	public void Consume(string SKU)
	{
		Inventory.Purchases.RemoveAll(p => p.SKU == SKU);
	}

	internal static void Clear()
	{
		s_instance = null;
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		ActionProductPurchased = null;
	}
}

public class BillingResult
{
	public const int OK = 0;
	public const int USER_CANCELED = 1;

	public int response;
	public string message;
	public GooglePurchaseTemplate purchase;

	public BillingResult(int response, string message)
	{
		this.response = response;
		this.message = message;
	}

	public bool isSuccess
	{
		get { return response == OK; }
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
	public string signature;
	public string token;
}

public class AndroidInventory
{
	public List<GooglePurchaseTemplate> Purchases { get; } = new List<GooglePurchaseTemplate>();

	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		return Purchases.Find(p => p.SKU == SKU);
	}
}
