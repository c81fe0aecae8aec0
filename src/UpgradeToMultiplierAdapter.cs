/*
 * Turns each upgrade's current level into a 0..1 fraction of the maximum level of 20 and uses it
 * to interpolate between a minimum and a maximum value. The list is built once from the upgrade
 * infos passed to the constructor. Types missing from the list count as level 0 and return the
 * minimum.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeToMultiplierAdapter
{
    const int MAX_UPGRADE_LEVEL = 20;

    class UpgradeWithMultiplier
    {
        public UpgradeEnum type;
        public float MultiplierValue;


        public UpgradeWithMultiplier()
        {

        }

        public UpgradeWithMultiplier( UpgradeEnum type, int level )
        {
            this.type = type;
            // Example: level 5 gives 0.25; levels above 20 clamp to 1 and negative levels to 0.
            MultiplierValue = level / (float)MAX_UPGRADE_LEVEL;
            MultiplierValue = Mathf.Clamp(MultiplierValue, 0.0f, 1.0f);
        }
    }

    List< UpgradeWithMultiplier> multipliersByType;

    float coinChanceMultiplier;
    float coinNumberMultiplier;
    float pickupMagnetSizeMultiplier;
    float energyStorageMultiplier;

    public UpgradeToMultiplierAdapter()
    {
        multipliersByType = new List<UpgradeWithMultiplier>();
        
    }

    public UpgradeToMultiplierAdapter( List<UpgradeInfo> upgradesList )
    {
        multipliersByType = new List<UpgradeWithMultiplier>();

        fillList( upgradesList );
    }

    public float GetMultiplier( UpgradeEnum type )
    {
        // If a type appears more than once, the first entry added is used.
        UpgradeWithMultiplier item = multipliersByType.Find( x => x.type == type );

        if ( item != null )
            return item.MultiplierValue;

        return 0.0f;
    }

    /// <summary>
    /// Example: a fraction of 0.25 with the range 1..3 gives 1 + 0.25 * 2 = 1.5.
    /// </summary>
    public float GetValue( UpgradeEnum type, float minValue, float maxValue )
    {
        float multiplier = GetMultiplier( type );

        float diff = maxValue - minValue;

        float multiplyVal = multiplier * diff;
         
        return minValue + multiplyVal;
    }

    void fillList( List<UpgradeInfo> list )
    {
        foreach( UpgradeInfo info in list )
        {
            multipliersByType.Add( new UpgradeWithMultiplier( info.type, info.GetCurrentLevel() ) );
        }
    }
}
