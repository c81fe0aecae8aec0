/*
 * Publishes, in a static at Awake, the PowerUpsBank found among its children.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

	public static PowerUpsBank powerUpsBank;

	void Awake()
	{
		powerUpsBank = GetComponentInChildren<PowerUpsBank>();
	}
}
