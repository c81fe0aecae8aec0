/*
 * Links ProductStoreManager to the Android billing plugin. Purchase and consume requests from the
 * store manager go to the plugin, and plugin callbacks come back as successful or cancelled
 * transactions. Connecting runs in stages: LoadStore, then a billing-setup callback that asks for
 * product details and reports the connection, then a product-retrieval callback that enables
 * restores. A restore asked for before products arrive is stored in a flag and runs once retrieval
 * succeeds. Both setup callbacks unsubscribe themselves the first time they fire.
 */
using UnityEngine;
using System;

public class IAPAndroidPluginAdapter : MonoBehaviour, IStoresMethod
{
	/// <summary>
	/// Time of the last connect attempt, which limits reconnects on purchase to one every 60
	/// seconds.
	/// </summary>
	float m_lastConnectTime;
	ProductStoreManager m_storeManager;
	/// <summary>
	/// Becomes true once product retrieval succeeds; until then RestorePurchases only records the
	/// request.
	/// </summary>
	bool m_productsRestoringInitialized = false;
	bool m_requestRestoreProducts = false;


    public bool p_IsConnected 
	{
		get { return AndroidInAppPurchaseManager.Instance.IsConnected; }
	}

    void Awake()
    {
		m_lastConnectTime = Time.time;
		m_storeManager = GetComponent<ProductStoreManager>();
		m_storeManager.OnPurchaseEvent += delegate( string s ) {

			// If the store is disconnected and the last attempt is over 60 seconds old, the
			// purchase is dropped and a reconnect starts. Within the 60 seconds, Purchase is
			// called even while disconnected: with the last attempt at 0 and the time at 30, 0 +
			// 60 < 30 is false, so Purchase runs.
			if ( ! p_IsConnected && m_lastConnectTime + 60 < Time.time )
			{
				AndroidInAppPurchaseManager.Instance.LoadStore();
				m_lastConnectTime = Time.time;
			}
			else
			{
				AndroidInAppPurchaseManager.Instance.Purchase( s );
			}
		};
		m_storeManager.OnConsumeEvent += delegate( string sku ) {

			AndroidInAppPurchaseManager.Instance.Consume( sku );
			Debug.Log( "consuming" );
		};
		

		
		//Action which is fired, on product purchesed event.  We use OnProductPruchased, 
		//to get receipt and signature, so we can use it for Purches verification.
		//Parameter passed in action is SPPurchaseEvent class.
		
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished +=  OnRetrieveProductsFinished;
		AndroidInAppPurchaseManager.ActionProductPurchased +=  ProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished +=  OnBillingConnected;
	}

	
	public void ConnectToStore()
    {
       
		AndroidInAppPurchaseManager.Instance.LoadStore();
    }


	public void RestorePurchases()
	{
		if ( ! m_productsRestoringInitialized )
		{
			m_requestRestoreProducts = true;
		}
		else
		{
			DoRestorePurchases();
		}
	}

	void ProductPurchased( BillingResult billResult)
	{
		// Response 0 counts as success; the purchase signature goes in the receipt field and the
		// token becomes the transaction id.
		if (billResult.response == 0)
		{
			StoreTransactionInfo transaction = new StoreTransactionInfo();
			transaction.base64EncodedTransactionReceipt = billResult.purchase.signature;
			transaction.productIdentifier = billResult.purchase.SKU;
			transaction.transactionIdentifier = billResult.purchase.token;
			
			IAPManager.DebugLog( transaction.productIdentifier );
			
			m_storeManager.OnPurchaseSuccessful( transaction );
		}
		else
		{
			m_storeManager.OnPurchaseCancelled( billResult.message );
			IAPManager.DebugLog ("Purchase fail" + billResult.response);
		}
		
	}


	void OnBillingConnected(BillingResult result)
	{
		// This runs only once after Awake; later setup results reach no handler in this class.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if (result.isSuccess)
		{
			//Store connection is Successful. Next we loading product and customer purchasing details
			AndroidInAppPurchaseManager.Instance.RetrieveProducDetails();
			m_storeManager.OnConnectedToStore();
		}

		IAPManager.DebugLog( "Connection Responce: " + result.response.ToString() + " " + result.message );
	}

	void OnRetrieveProductsFinished(BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -=  OnRetrieveProductsFinished;
		if ( result.isSuccess == true) 
		{
			// A restore requested earlier runs now; the handler has already unsubscribed, so it
			// cannot run again from here.
			if ( m_requestRestoreProducts )
			{
				DoRestorePurchases();
			}
			m_productsRestoringInitialized = true;
			IAPManager.DebugLog ("Connection Responce:" + result.message );
		}
		else
		{
			IAPManager.DebugLog ("Connection Responce333333" + result.response.ToString() );
		}
	}

	/// <summary>
	/// Reports each purchase in the plugin's inventory as a successful transaction, then signals
	/// that the restore is finished. Here the signature goes in the transaction id and no receipt
	/// is set.
	/// </summary>
	void DoRestorePurchases()
	{
		AndroidInventory inventory = AndroidInAppPurchaseManager.Instance.Inventory;
		
		foreach(GooglePurchaseTemplate purchase in inventory.Purchases)
		{
			IAPManager.DebugLog( "AAAA" + purchase.SKU );
			
			GooglePurchaseTemplate details =  inventory.GetPurchaseDetails( purchase.SKU );
			
			IAPManager.DebugLog( "BBBBB" + details.SKU );
			
			StoreTransactionInfo transaction = new StoreTransactionInfo();
			transaction.transactionIdentifier = details.signature;
			transaction.productIdentifier = details.SKU;
			
			m_storeManager.OnPurchaseSuccessful( transaction );
		}
		m_storeManager.OnRestoreTransactionsFinished();
	}
}
