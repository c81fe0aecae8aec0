/*
 * Drives purchases through ProductStoreManager with the Android, iOS and dummy store adapters. A
 * purchase is refused until the platform manager's PaysForPurchases is set, and the log captured
 * with TestScene.CaptureLog shows the cancel, verification and restore messages.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
	[Fact]
	public void AndroidStoreConnectsAnswersUnpaidThenBuysConsumesAndRestores()
	{
		GameScene scene = TestScene.Load();
		StringWriter log = TestScene.CaptureLog();
		ProductStoreManager store = scene.store;
		IStoresMethod adapter = store.GetComponent<IStoresMethod>();
		Assert.True(adapter.p_IsConnected);

		store.Purchase("coins_pack");
		// With PaysForPurchases unset the purchase is cancelled and nothing is recorded.
		Assert.Empty(store.m_purchasedProducts);
		Assert.Contains("Purchase cancelled", log.ToString());

		AndroidInAppPurchaseManager.Instance.PaysForPurchases = true;
		store.Purchase("coins_pack");
		store.Purchase("remove_ads");
		Assert.Equal(new[] { "coins_pack", "remove_ads" }, store.m_purchasedProducts);
		// Consuming coins_pack removes it from the inventory, so only remove_ads is left for a
		// restore to find.
		store.Consume("coins_pack");
		Assert.Equal("remove_ads", AndroidInAppPurchaseManager.Instance.Inventory.Purchases.Single().SKU);

		// The local list is cleared first, so the check shows that the restore rebuilt it.
		store.m_purchasedProducts.Clear();
		adapter.RestorePurchases();
		Assert.Equal(new[] { "remove_ads" }, store.m_purchasedProducts);
		Assert.EndsWith("Restore transactions finished", log.ToString().Trim());
	}

	[Fact]
	public void IOSStoreSellsTheSceneProductsVerifiesAndRestores()
	{
		Engine.Reset();
		var storeObject = new GameObject("Store");
		ProductManager products = storeObject.AddComponent<ProductManager>();
		ProductStoreManager store = storeObject.AddComponent<ProductStoreManager>();
		store.m_storeItems.Add(new StoreItem { storeId = "coins_pack" });
		products.m_productStoreManager = store;
		IAPIOSAdapter adapter = storeObject.AddComponent<IAPIOSAdapter>();
		storeObject.AddComponent<IAPManager>();
		Engine.Step(0.02f);
		StringWriter log = TestScene.CaptureLog();
		Assert.True(adapter.p_IsConnected);

		// This first purchase comes before payment is switched on and fails; remove_ads, which is
		// not among the store items added above, fails even with payment on.
		store.Purchase("coins_pack");
		IOSInAppPurchaseManager.Instance.PaysForPurchases = true;
		store.Purchase("remove_ads");
		Assert.Empty(store.m_purchasedProducts);
		Assert.Contains("Purchase failSKErrorPaymentCancelled", log.ToString());

		store.Purchase("coins_pack");
		Assert.Equal(new[] { "coins_pack" }, store.m_purchasedProducts);
		Assert.Contains("VERIFICATION RESPONSE: 0 : coins_pack", log.ToString());

		store.m_purchasedProducts.Clear();
		adapter.RestorePurchases();
		Assert.Equal(new[] { "coins_pack" }, store.m_purchasedProducts);
		Assert.Contains("Restore transactions finished", log.ToString());
	}

	[Fact]
	public void StandByBackendsNeverConnectOrSignIn()
	{
		Engine.Reset();
		var backends = new GameObject("Backends");
		backends.AddComponent<ProductStoreManager>();
		IAPDummyAdapter store = backends.AddComponent<IAPDummyAdapter>();
		backends.AddComponent<IAPManager>();
		DummySave save = backends.AddComponent<DummySave>();
		Engine.Step(0.02f);

		// The dummy store and DummySave stay disconnected, signed out and without a loaded game
		// state through restore, init, load and save.
		store.RestorePurchases();
		save.Init();
		save.StartLoadingSavedGames((local, cloud) => cloud);
		save.SaveGame("level 3");
		Assert.False(store.p_IsConnected);
		Assert.False(save.p_IsAuthenticated);
		Assert.Null(save.p_loadedGamestate);
	}
}
