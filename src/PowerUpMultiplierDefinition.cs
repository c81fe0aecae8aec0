/*
 * Adds the minimum and maximum that PowerupManager.GetMultiplier interpolates between by upgrade
 * level for this type.
 */
using UnityEngine;

[System.Serializable]
class PowerUpMultiplierDefinition : Pickup {

	[SerializeField] private float minValue;
	[SerializeField] private float maxValue;

	public float MinValue
	{
		get { return minValue; }
	}

	public float MaxValue
	{
		get { return maxValue; }
	}
}
