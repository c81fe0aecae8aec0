/// <summary>
/// A store backend that ProductStoreManager's purchases go through.
/// </summary>
public interface IStoresMethod
{
	bool p_IsConnected { get; }

	void ConnectToStore();
	void RestorePurchases();
}
