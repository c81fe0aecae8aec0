/*
 * Marks a pickup object, moves it to the PowerUp layer, and on collection passes its child Powerup
 * to PowerupManager.
 */
using UnityEngine;

public class PowerupCollectable : MonoBehaviour {

	public int value = 0;
	private Powerup powerup;
	public UpgradeEnum PowerupType;
	

	void Start() 
	{
		powerup = GetComponentInChildren<Powerup> ();

		gameObject.layer = LayerMask.NameToLayer("PowerUp");
	}

	public void OnCollected()
	{
		PowerupManager.OnPowerupCollected (powerup);
	}
}
