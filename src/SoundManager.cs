using UnityEngine;

/// <summary>
/// Plays the pickup sounds; each pickup in a row raises the pitch of the next one.
/// </summary>
public class SoundManager : MonoBehaviour {

	[SerializeField] private AudioSource pickupSource;
	[SerializeField] private AudioClip[] pickupClips;
	[SerializeField] private float pitchStep = 0.05f;

	private static SoundManager instance;

	void Awake()
	{
		instance = this;
	}

	public static void PlayPickupSfx( int index )
	{
		instance.pickupSource.PlayOneShot( instance.pickupClips[index] );
		instance.pickupSource.pitch = 1.0f + ( PowerupManager.collectedBonusesInRow + 1 ) * instance.pitchStep;
	}

	public static void ResetPickupAudioPitch()
	{
		instance.pickupSource.pitch = 1.0f;
	}
}
