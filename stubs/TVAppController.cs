// Stand-in for the TV-device plug-in and its singleton base: this device is never a TV, and the check
// reports at once.
using System;

public class SA_Singleton<T> where T : new()
{
	static T s_instance;

	public static T Instance
	{
		get { return s_instance == null ? (s_instance = new T()) : s_instance; }
	}
}

public class TVAppController : SA_Singleton<TVAppController>
{
	public static event Action DeviceTypeChecked;

	public bool IsRuningOnTVDevice { get; private set; }

	public void CheckForATVDevice()
	{
		IsRuningOnTVDevice = false;
		DeviceTypeChecked?.Invoke();
	}

	internal static void Clear()
	{
		DeviceTypeChecked = null;
	}
}
