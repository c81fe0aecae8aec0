// Stand-in for the iOS StoreKit plug-in. The store loads at once and sells the product ids added to it;
// a purchase answers unpaid (payment cancelled) unless a test's own call sets PaysForPurchases.
// Restoring replays what was bought; verifying the last purchase makes no network call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public enum InAppPurchaseState
{
	Purchased,
	Restored,
	Failed
}

public enum IOSTransactionErrorCode
{
	SKErrorNone,
	SKErrorPaymentCancelled,
	SKErrorStoreProductNotAvailable
}

public class ISN_Result
{
	public ISN_Result(bool isSucceeded)
	{
		IsSucceeded = isSucceeded;
	}

	public bool IsSucceeded { get; private set; }
	public string Error { get; private set; }
}

public class IOSStoreKitRestoreResult : ISN_Result
{
	public IOSStoreKitRestoreResult(IOSTransactionErrorCode code) : base(code == IOSTransactionErrorCode.SKErrorNone)
	{
		TransactionErrorCode = code;
	}

	public IOSTransactionErrorCode TransactionErrorCode { get; private set; }
}

public class IOSStoreKitResult
{
	public InAppPurchaseState State;
	public IOSTransactionErrorCode TransactionErrorCode;
	public string ProductIdentifier;
	public string TransactionIdentifier;
	public string Receipt;
}

public class IOSStoreKitVerificationResponse
{
	public int status;
	public string productIdentifier;
	public string originalJSON;
}

public class IOSInAppPurchaseManager
{
	const int STATUS_RECEIPT_MISSING = 21002;

	static IOSInAppPurchaseManager s_instance;

	public static event Action<ISN_Result> OnStoreKitInitComplete;
	public static event Action<string> OnTransactionStarted;
	public static event Action<IOSStoreKitResult> OnTransactionComplete;
	public static event Action OnRestoreStarted;
	public static event Action<IOSStoreKitRestoreResult> OnRestoreComplete;
	public static event Action<IOSStoreKitVerificationResponse> OnVerificationComplete;

	List<string> m_productIds = new List<string>();
	List<IOSStoreKitResult> m_purchases = new List<IOSStoreKitResult>();

	public static IOSInAppPurchaseManager Instance
	{
		get { return s_instance ?? (s_instance = new IOSInAppPurchaseManager()); }
	}

	public bool IsStoreLoaded { get; private set; }
	public bool PaysForPurchases { get; set; }

	public void AddProductId(string productId)
	{
		m_productIds.Add(productId);
	}

	public void LoadStore()
	{
		IsStoreLoaded = true;
		OnStoreKitInitComplete?.Invoke(new ISN_Result(true));
	}

	public void BuyProduct(string productId)
	{
		OnTransactionStarted?.Invoke(productId);
		var result = new IOSStoreKitResult { ProductIdentifier = productId, State = InAppPurchaseState.Failed };
		if (!m_productIds.Contains(productId))
		{
			result.TransactionErrorCode = IOSTransactionErrorCode.SKErrorStoreProductNotAvailable;
		}
		else if (!PaysForPurchases)
		{
			result.TransactionErrorCode = IOSTransactionErrorCode.SKErrorPaymentCancelled;
		}
		else
		{
			result.State = InAppPurchaseState.Purchased;
			result.TransactionIdentifier = Guid.NewGuid().ToString();
			// This receipt is base64 JSON of the two ids, not a receipt the App Store could
			// verify.
			result.Receipt = Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(new { product_id = productId, transaction_id = result.TransactionIdentifier }));
			m_purchases.Add(result);
		}
		OnTransactionComplete?.Invoke(result);
	}

	public void RestorePurchases()
	{
		OnRestoreStarted?.Invoke();
		foreach (IOSStoreKitResult purchase in m_purchases.ToList())
		{
			OnTransactionComplete?.Invoke(new IOSStoreKitResult {
				State = InAppPurchaseState.Restored,
				ProductIdentifier = purchase.ProductIdentifier,
				TransactionIdentifier = purchase.TransactionIdentifier,
				Receipt = purchase.Receipt });
		}
		OnRestoreComplete?.Invoke(new IOSStoreKitRestoreResult(IOSTransactionErrorCode.SKErrorNone));
	}

	public void VerifyLastPurchase(string verificationUrl)
	{
		IOSStoreKitResult last = m_purchases.LastOrDefault();
		// verificationUrl goes unused; status 0, which Apple uses for a valid receipt, is given
		// for any last purchase.
		int status = last == null ? STATUS_RECEIPT_MISSING : 0;
		OnVerificationComplete?.Invoke(new IOSStoreKitVerificationResponse {
			status = status,
			productIdentifier = last?.ProductIdentifier,
			originalJSON = JsonSerializer.Serialize(new { status, receipt = last?.Receipt }) });
	}

	internal static void Clear()
	{
		s_instance = null;
		OnStoreKitInitComplete = null;
		OnTransactionStarted = null;
		OnTransactionComplete = null;
		OnRestoreStarted = null;
		OnRestoreComplete = null;
		OnVerificationComplete = null;
	}
}
