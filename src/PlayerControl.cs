/*
 * Player energy, which RestoreEnergy refills up to maxEnergy.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public float pressureBoost;
	public float maxEnergy = 100.0f;
	public float energy = 100.0f;

	public void RestoreEnergy()
	{
		energy = maxEnergy;
	}
}
