/*
 * Links ProductStoreManager to the iOS StoreKit plugin. Awake registers the id of each configured
 * store item and sends purchase requests to BuyProduct. Plugin events are subscribed in OnEnable
 * and removed in OnDisable, so only an enabled adapter gets connection, purchase, restore and
 * verification results. Purchased and restored transactions both count as successful and are then
 * sent for receipt verification, whose answer is only logged.
 */
using UnityEngine;

public class IAPIOSAdapter : MonoBehaviour, IStoresMethod	
{

	/// <summary>
	/// Time of the last connect attempt; both purchases and restores use it to limit reconnects to
	/// one every 60 seconds.
	/// </summary>
	float m_lastConnectTime;
	ProductStoreManager m_storeManager;

	public bool p_IsConnected 
	{
		get{ return IOSInAppPurchaseManager.Instance.IsStoreLoaded; }
	}


	void Awake()
	{

		m_lastConnectTime = Time.time;
		m_storeManager = GetComponent<ProductStoreManager>();

		GetComponent<ProductStoreManager>().OnPurchaseEvent += delegate( string s ) {
			
			
			// If the store is disconnected and the last attempt is over 60 seconds old, the
			// request is dropped and a reconnect starts. Otherwise BuyProduct runs, even while the
			// store is still disconnected.
			if ( ! p_IsConnected && m_lastConnectTime + 60 < Time.time )
			{
				ConnectToStore();
				m_lastConnectTime = Time.time;
			}
			else
			{
				IOSInAppPurchaseManager.Instance.BuyProduct(s);
			}
		};
		
	 
		// Reads the item list through ProductManager's static instance, which must already be set
		// when this Awake runs.
		foreach(StoreItem item in  ProductManager.instance.m_productStoreManager.m_storeItems )
		{
			IOSInAppPurchaseManager.Instance.AddProductId(item.storeId);
		}
	}

	void OnEnable()
	{
		
		IOSInAppPurchaseManager.OnTransactionComplete += ProductPurchased;
		IOSInAppPurchaseManager.OnStoreKitInitComplete += OnStoreConnected;
		IOSInAppPurchaseManager.OnRestoreComplete += OnRetrieveProductsFinished;
		IOSInAppPurchaseManager.OnTransactionStarted  += OnTransactionStarted;
		IOSInAppPurchaseManager.OnRestoreStarted	+= OnRestoreStarted;
		
		IOSInAppPurchaseManager.OnVerificationComplete += OnVerifyResponse;
	}

	void OnDisable()
	{
		
		IOSInAppPurchaseManager.OnTransactionComplete -= ProductPurchased;
		IOSInAppPurchaseManager.OnStoreKitInitComplete -= OnStoreConnected;
		IOSInAppPurchaseManager.OnRestoreComplete -= OnRetrieveProductsFinished;
		IOSInAppPurchaseManager.OnTransactionStarted  -= OnTransactionStarted;
		IOSInAppPurchaseManager.OnRestoreStarted	-= OnRestoreStarted;


		IOSInAppPurchaseManager.OnVerificationComplete -= OnVerifyResponse;
	}

	void OnVerifyResponse( IOSStoreKitVerificationResponse response ) 
	{
		Debug.Log( "VERIFICATION RESPONSE: " + response.status + " : " +  response.productIdentifier + " : " + response.originalJSON);
	}
	

	void ProductPurchased( IOSStoreKitResult billResult )
	{
		// Restored transactions arrive through the same event and are reported as successful
		// purchases, so restores reuse the purchase path.
		if (billResult.State == InAppPurchaseState.Purchased || billResult.State == InAppPurchaseState.Restored ) 
		{
			StoreTransactionInfo transaction = new StoreTransactionInfo();
			transaction.base64EncodedTransactionReceipt = billResult.Receipt;
			transaction.productIdentifier = billResult.ProductIdentifier;
			transaction.transactionIdentifier = billResult.TransactionIdentifier;
			
			IAPManager.DebugLog( transaction.productIdentifier + " : " + transaction.transactionIdentifier );
			
			m_storeManager.OnPurchaseSuccessful( transaction );
			
			// Verification is requested after the success has been reported, and its result
			// reaches only OnVerifyResponse, which logs it.
			IOSInAppPurchaseManager.Instance.VerifyLastPurchase("https://buy.itunes.apple.com/verifyReceipt");
		}
		else
		{
			// Any other state counts as a cancel, with the error code passed as text.
			m_storeManager.OnPurchaseCancelled( billResult.TransactionErrorCode.ToString() );
			IAPManager.DebugLog( "Purchase fail" + billResult.TransactionErrorCode + " : " +  billResult.State);
		}
	}



	public void ConnectToStore()
	{
		IOSInAppPurchaseManager.Instance.LoadStore();
	}
	

	/// <summary>
	/// Uses the same 60-second limit as purchases. When the state is stale and disconnected, a
	/// reconnect starts instead of the restore, and the caller must ask again.
	/// </summary>
	public void RestorePurchases()
	{
		if ( ! p_IsConnected && m_lastConnectTime + 60 < Time.time )
		{
			ConnectToStore();
			m_lastConnectTime = Time.time;
		}
		else
		{
			IOSInAppPurchaseManager.Instance.RestorePurchases();
		}
	}



	 
	
	private void OnTransactionStarted(string msg) {
		Debug.Log("OnTransactionStarted " + msg);
	}
	
	private void OnRestoreStarted() {
		Debug.Log("OnRestoreStarted");
	}
 
	
	void OnStoreConnected(ISN_Result result) 
	{
		if(result.IsSucceeded) 
		{
			m_storeManager.OnConnectedToStore();
		} 
		
		IAPManager.DebugLog( "Connection Responce: " + result.Error + " " + result.IsSucceeded );
	}
	
	
	/// <summary>
	/// Restored items are reported one by one through ProductPurchased; this handler only signals
	/// that the restore ended or failed.
	/// </summary>
	void OnRetrieveProductsFinished(IOSStoreKitRestoreResult result) 
	{
		if ( result.TransactionErrorCode == IOSTransactionErrorCode.SKErrorNone) 
		{
			Debug.Log( "Restore transaction finished" );
			m_storeManager.OnRestoreTransactionsFinished();
			IAPManager.DebugLog ("Connection Responce:" + result.TransactionErrorCode );
		}
		else
		{
			m_storeManager.OnRestoreTransactionsFailed( result.Error.ToString() );
			IAPManager.DebugLog ("Connection Responce333333" + result.TransactionErrorCode );
		}

	}
}
