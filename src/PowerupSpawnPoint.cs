/*
 * Marks a place in a level section where one pickup may spawn, flagged for energy or for other
 * pickups.
 */
using UnityEngine;

/// <summary>
/// Represents an explicitly placed powerup spawn point
/// </summary>
public class PowerupSpawnPoint : MonoBehaviour {

    public bool spawnEnergy;

    void OnDrawGizmos() 
    { 
        // In the editor, blue spheres mark energy points and red spheres mark the other points.
        if (spawnEnergy)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position, 5);
        }
        else
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, 5);
        }
    }

    void Awake() 
	{
		// Puts each point at height 6 with no rotation, wherever it was placed.
		transform.position = new Vector3 (transform.position.x, 6, transform.position.z);
		transform.rotation = Quaternion.identity;
	}
}
