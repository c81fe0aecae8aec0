/*
 * Serialized settings for one pickup type: whether it spawns as a pickup and how many appear per
 * level section. The amount is scaled by PowerupManager's upgrade-based multiplier when
 * changePickupAmount is set.
 */
using UnityEngine;

public class Pickup {

	[SerializeField] protected UpgradeEnum type;
	[SerializeField] protected bool isPickup;
	[SerializeField] protected float amountPerSection;
	[SerializeField] protected bool changePickupAmount;

	public UpgradeEnum Type
	{
		get { return type; }
	}

	public float AmountPerSection
	{
		get
		{
			if ( changePickupAmount )
			{
				return amountPerSection * PowerupManager.GetMultiplier( Type );
			}
			return amountPerSection;
		}
		set { amountPerSection = value; }
	}

	public bool IsPickup
	{
		get { return isPickup; }
	}

	public bool ChangePickupAmount
	{
		get { return changePickupAmount; }
	}
}
