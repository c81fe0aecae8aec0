/*
 * Collecting an energy pickup sets a message by the stored language setting, restores the player's
 * energy, shows the message, returns the pickup's parent object to the power-up bank and plays a
 * vibration.
 */
using UnityEngine;

public class EnergyPowerUp : Powerup 
{
	public override void ApplyPowerup()
	{
		switch(PlayerPrefsAdapter.Language)
		{
		case 0: //English
			infoText = "Energy restored!"; 
			break;
		case 1: //Chinese
			infoText = "能量恢复!"; 
			break;
		case 2: //French
			infoText = "ENERGIE RESTAURÉE!";
			break;
		case 3: //German
			infoText = "ENERGIE WIEDERHERGESTELLT!";
			break;
		case 4: //Korean
			infoText = "복원된 에너지!";
			break;
		case 5: //Polish
			infoText = "ENERGIA PRZYWRÓCONA!";
			break;
		case 6://Spanish
			infoText = "ENERGÍA RESTAURADA!";
			break;
		default: //English
			infoText = "Energy restored!";
			break;
		}
		GameManager.Player.RestoreEnergy();
		GameManager.ShowInfo(infoText, 2.0f, 0.3f);
		// ReturnPowerUp reads the PowerupCollectable on the object it is given, so the parent
		// object must carry that component.
		LevelManager.powerUpsBank.ReturnPowerUp(transform.parent.gameObject);
        VibrationManager.PlayCollectingEnergy();
    }
	
	/// <summary>
	/// Energy is restored at once, so there is nothing to undo.
	/// </summary>
	public override void Cancel()
	{
	}
}
