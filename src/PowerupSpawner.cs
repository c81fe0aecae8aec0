/*
 * Fills a level section's spawn points with pickups taken from the power-up bank. For a section it
 * first counts energy and non-energy points. For each point it then tries the pickup types in list
 * order, each with a chance equal to its per-section amount divided by the number of matching
 * points. The first object obtained is parented to the point and moved to it. Reset sends every
 * collectable in a section back to the bank.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupSpawner : MonoBehaviour {

    int coinCounter = 0;
    bool selected = false;
    bool spawned = false;
	List< Pickup > pickups;
	int spawnPointsNumber = 0;
	int energySpawnPointsNumber = 0;
	int maxCoinCounter = 4;
	float chancesForDoublePickUp = 0.10f;
	float chancesForCredit1 = 0.75f;
	float chancesForEnergy = 0.8f;

	void Start()
	{
		pickups = PowerupManager.GetPickUpList ();
	}
	
	public void SpawnPowerUp(GameObject levelSection, PowerUpsBank powerUpBank)
	{
        PowerupSpawnPoint[] spawnPoints = levelSection.GetComponentsInChildren<PowerupSpawnPoint>();
        if (spawnPoints.Length == 0) {
            Debug.LogWarning("Attempting to spawn powerup, but no spawn points found in block " + levelSection.name);
			return;
		}

		CountPickUpsNumber ( spawnPoints );

		foreach ( PowerupSpawnPoint spawnPoint in spawnPoints ) 
		{
			GameObject powerUp = null;
			spawned = false;
			// Energy points try only Battery pickups and the other points try the rest. The first
			// type that yields an object is used, so types earlier in the list take priority.
			foreach( Pickup pickup in pickups )
			{
				if ( spawnPoint.spawnEnergy && pickup.Type == UpgradeEnum.Battery )
				{
					powerUp = spawn( pickup, powerUpBank, energySpawnPointsNumber );
				}
				else if( ! spawnPoint.spawnEnergy && pickup.Type != UpgradeEnum.Battery )
				{
					powerUp = spawn( pickup, powerUpBank, spawnPointsNumber );
				}

				if( powerUp != null )
				{   
					powerUp.transform.parent = spawnPoint.transform;
					powerUp.transform.position = spawnPoint.transform.position;

					break;
				}
			}
		}
	}

	private GameObject spawn( Pickup pickup, PowerUpsBank powerUpBank, int pointsNumber )
	{
		GameObject powerUpToReturn = null;

		// pointsNumber is at least 1 because the current point was counted. Example: 2 coins per
		// section over 4 points gives a 0.5 chance at each point that no earlier type has taken;
		// an amount at or above the point count always succeeds.
		float chanceMultiplier = pickup.AmountPerSection / pointsNumber;

		float randVal = Random.Range( 0f, 1f );
		 
		if( randVal < chanceMultiplier )
		{
			// A successful roll for a type the bank does not supply still yields null, so the next
			// type is tried.
			powerUpToReturn = powerUpBank.GetPowerUp(pickup.Type);

			spawned = true;
		}

		return powerUpToReturn;
	}

	private void CountPickUpsNumber( PowerupSpawnPoint[] spawnPoints )
	{
		spawnPointsNumber = 0;
		energySpawnPointsNumber = 0;

		foreach( PowerupSpawnPoint point in spawnPoints )
		{
			if( point.spawnEnergy )
			{
				energySpawnPointsNumber++;
			}
			else
			{
				spawnPointsNumber++;
			}
		}
	}

	public static void Reset( GameObject block, PowerUpsBank powerUpBank ) 
	{
		PowerupCollectable[] powerups = block.GetComponentsInChildren<PowerupCollectable>();
		if (powerups.Length == 0) 
		{
			return;
		}
		foreach(PowerupCollectable powerup in powerups) 
		{
            powerUpBank.ReturnPowerUp(powerup.gameObject);
		}
    }
}
