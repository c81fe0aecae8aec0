/*
 * Defines the store item and transaction types and the manager that sits between the game and a
 * store adapter. Purchase and Consume only raise events, so nothing happens unless an adapter has
 * subscribed. The adapter's callbacks log through IAPManager.DebugLog, and a successful purchase
 * is recorded in m_purchasedProducts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class StoreItem
{
	public string storeId;
}

public class StoreTransactionInfo
{
	public string base64EncodedTransactionReceipt;
	public string productIdentifier;
	public string transactionIdentifier;
}

/// <summary>
/// The game's side of the store: purchases and consumptions go out through its events to the store
/// adapter beside it, and the adapter reports back through its callbacks.
/// </summary>
public class ProductStoreManager : MonoBehaviour
{
	public List<StoreItem> m_storeItems = new List<StoreItem>();
	public List<string> m_purchasedProducts = new List<string>();

	public event Action<string> OnPurchaseEvent;
	public event Action<string> OnConsumeEvent;

	public void Purchase( string storeId )
	{
		if ( OnPurchaseEvent != null ) OnPurchaseEvent( storeId );
	}

	public void Consume( string storeId )
	{
		if ( OnConsumeEvent != null ) OnConsumeEvent( storeId );
	}

	public void OnConnectedToStore()
	{
		IAPManager.DebugLog( "Connected to store" );
	}

	public void OnPurchaseSuccessful( StoreTransactionInfo transaction )
	{
		// A repeated purchase or restore of the same product adds no duplicate, so the list holds
		// each identifier once.
		if ( ! m_purchasedProducts.Contains( transaction.productIdentifier ) )
			m_purchasedProducts.Add( transaction.productIdentifier );
		IAPManager.DebugLog( "Purchase successful: " + transaction.productIdentifier );
	}

	public void OnPurchaseCancelled( string message )
	{
		IAPManager.DebugLog( "Purchase cancelled: " + message );
	}

	public void OnRestoreTransactionsFinished()
	{
		IAPManager.DebugLog( "Restore transactions finished" );
	}

	public void OnRestoreTransactionsFailed( string error )
	{
		IAPManager.DebugLog( "Restore transactions failed: " + error );
	}
}
