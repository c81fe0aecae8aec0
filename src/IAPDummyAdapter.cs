using UnityEngine;

/// <summary>
/// Adapter that never reports a connection; connect and restore only log.
/// </summary>
public class IAPDummyAdapter : MonoBehaviour, IStoresMethod
{
    public bool p_IsConnected
    {
        get { return false; }
    }

    public void RestorePurchases()
	{
        IAPManager.DebugLog("IAPDummyAdapter Dummy Restore purchase");
	}

	public void ConnectToStore()
    {
        IAPManager.DebugLog("IAPDummyAdapter Dummy Connect");
    }
}
