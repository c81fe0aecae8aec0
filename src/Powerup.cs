/*
 * Base for collectible effects: subclasses apply and cancel the effect, and PowerupManager pulses
 * the plane to planePulseColor on collection.
 */
using UnityEngine;

public abstract class Powerup : MonoBehaviour {

	[Tooltip("An audioclip to play when the powerup is collected")]
	public AudioClip collectedSfx;

	[Tooltip("A message to display when the powerup is collected")]
	public string infoText;

	public Color planePulseColor;

	public abstract void ApplyPowerup();
	public abstract void Cancel();
}
