/*
 * Vibrates the device through Handheld.Vibrate when called.
 */
using UnityEngine;

public class VibrationManager : MonoBehaviour {

	public static void PlayCollectingEnergy()
	{
		Handheld.Vibrate();
	}
}
