/*
 * Connects the IStoresMethod on its own GameObject at Start, and prefixes store log lines with
 * IAP.
 */
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	void Start()
	{
		GetComponent<IStoresMethod>().ConnectToStore();
	}

	public static void DebugLog( string text )
	{
		Debug.Log( "IAP: " + text );
	}
}
