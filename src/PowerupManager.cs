/*
 * Static front for one scene instance that applies collected powerups, runs the timed credit
 * multiplier and turns upgrade levels into pickup values. Awake stores the instance, builds the
 * pickup list from definitions flagged as pickups and sets the coin amount from Parameters.
 * SetAdapter must be called before GetMultiplier is used. Each collection plays a sound, counts
 * pickups taken in a row, applies the effect and pulses the plane colour. Two coroutines step on
 * fixed updates: one ends the streak after two seconds without a pickup, and the other counts down
 * the credit multiplier and resets it to 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PowerupManager : MonoBehaviour {

	[SerializeField] private List<PowerUpMultiplierDefinition> powerupDefinitionList;
	private List<Pickup> pickUpList;

	private static PowerupManager instance = null;
    private const float POWER_UP_TIMER = 5.0f;

	private UpgradeToMultiplierAdapter upgradeToMultiplierAdapter;

	//Coin multiplier variables
	public float actualTimerMultiplier = 0.0f;
	private float doubleCreditBoostTimer = 0.0f;
	private bool doubleCreditTimerStarted = false;
	private float creditMultiplier = 1.0f;
	private float sharpTurnMultiplier = 1.0f;
	private float upgradedDoubleCreditTime = 1.0f;
	public float maxTimerMultiplier = 0.1f;

	private PlanePulseOnPickup planePulseOnPickup;

	public static int collectedBonusesInRow = 0;

	private float collectingTimer = 0;

	void Awake()
	{    
		// Set the static instance variable.
		instance = this;
		planePulseOnPickup = GameObject.FindObjectOfType<PlanePulseOnPickup>();
		
		createPickupList ();

		PowerUpMultiplierDefinition coin =  powerupDefinitionList.Find( x => x.Type == UpgradeEnum.Coins );

		// pickUpList holds the same definition objects, so this coin amount also applies through
		// that list.
		if ( coin != null )
			coin.AmountPerSection = Parameters.coinAmmountPerSection;
		
	}

	void createPickupList()
	{
		pickUpList = new List<Pickup>();
		foreach( PowerUpMultiplierDefinition def in powerupDefinitionList)
		{
			if ( def.IsPickup )
			{
				pickUpList.Add( def );
			}
		}
	}
	
	public static void SetAdapter( UpgradeToMultiplierAdapter adapter )
	{
		instance.upgradeToMultiplierAdapter = adapter;
	}

	public static void OnPowerupCollected( Powerup powerup ) 
	{
		instance.ApplyPowerup( powerup );
	}

	void ApplyPowerup( Powerup powerup ) 
	{
        SoundManager.PlayPickupSfx(0);
        collectedBonusesInRow++;
		// Setting the timer to 0 restarts the two-second window, and restarting the coroutine
		// keeps only one copy running.
		collectingTimer = 0;
		StopCoroutine("changePitch");
		StartCoroutine("changePitch");
		powerup.ApplyPowerup();
		planePulseOnPickup.PulseToColor( powerup.planePulseColor );
	}

	public static void ResetAll()
	{
		instance.creditMultiplier = 1.0f;
		instance.doubleCreditBoostTimer = 0.0f;
		instance.doubleCreditTimerStarted = false;
	}
	 
	/// <summary>
	/// Each call raises the multiplier by 1, up to 6, and unlocks the achievement on the call that
	/// reaches 6. Every call restarts the countdown: with POWER_UP_TIMER at 5 and an upgrade
	/// multiplier of 1.5, the boost lasts 7.5 seconds.
	/// </summary>
	public static void SetCreditMultiplier() 
	{
		if ( instance.creditMultiplier < 6.0f )
		{
			instance.creditMultiplier += 1.0f;

			if ( instance.creditMultiplier == 6.0f )
			{
				MultiplierAchievement();
			}
				
		} 

        instance.doubleCreditBoostTimer = POWER_UP_TIMER * GetMultiplier(UpgradeEnum.Multiplier);
        // The countdown decreases actualTimerMultiplier, while maxTimerMultiplier keeps the full
        // length.
        instance.actualTimerMultiplier = instance.doubleCreditBoostTimer;
        instance.maxTimerMultiplier =  instance.doubleCreditBoostTimer;
		instance.doubleCreditTimerStarted = true;
		instance.StopCoroutine("startCountingDownCreditMultiplier");
		instance.StartCoroutine("startCountingDownCreditMultiplier");
	}

	static void MultiplierAchievement()
	{
		Singleton<RankingCloudAdapter>.Instance.p_rankingInstance.AchievementUnlock( RCAchievement.achievement_booster_frenzy );
	}

	public static float GetCreditMultiplier() 
	{
		return instance.creditMultiplier;
	} 

	/// <summary>
	/// Needs a definition for the type in the list and an adapter set through SetAdapter. It maps
	/// the adapter's 0..1 upgrade fraction onto the definition's min..max range.
	/// </summary>
	public static float GetMultiplier( UpgradeEnum type )
	{
		PowerUpMultiplierDefinition def = instance.powerupDefinitionList.Find( x => x.Type == type );

		return instance.upgradeToMultiplierAdapter.GetValue(type, def.MinValue, def.MaxValue);
	}

	public static float GetSharpTurnMultiplier() 
	{
		return instance.sharpTurnMultiplier;
	} 

	IEnumerator changePitch() 
	{
		// Loops while a streak is active. Once more than 2 seconds pass without a new pickup, the
		// streak and the pitch reset and the loop ends.
		while (collectedBonusesInRow > 0) 
		{
			collectingTimer += Time.deltaTime;

			if(collectingTimer > 2.0f)
			{
				collectingTimer = 0;
				collectedBonusesInRow = 0;
				SoundManager.ResetPickupAudioPitch();
			}

			yield return new WaitForFixedUpdate();
		}
	}

	IEnumerator startCountingDownCreditMultiplier()
	{
		while (instance.doubleCreditTimerStarted)
		{
			instance.actualTimerMultiplier -= Time.deltaTime;
			// When the timer drops below 0, the multiplier goes back to 1 and the loop ends.
			if ( instance.actualTimerMultiplier < 0.0f )
			{
				instance.creditMultiplier = 1.0f;
				instance.doubleCreditTimerStarted = false;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	public static List<Pickup> GetPickUpList()
	{
		// Returns the list itself, so every caller shares it and sees any change made to it.
		return instance.pickUpList;
	}
}
