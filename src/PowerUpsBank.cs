/*
 * Keeps one object container each for the energy, credit and multiplier prefabs, and hands out or
 * takes back pickup objects by UpgradeEnum type. Magnet and unlisted types get no object and are
 * not taken back. The containers are created in Start, so calls made before then find them unset.
 */
using UnityEngine;

public class PowerUpsBank : MonoBehaviour {

    public GameObject EnergyPrefab;
    public GameObject CreditPrefab;
    public GameObject MultiplierPrefab;
    public GameObject Empty;

	public enum bonusNames 
	{
		CreditMultiplier = 0,
		Credit2 = 1,
		Credit4 = 2,
		Credit1 = 3,
		CoinChanceMultiplier = 4,
		EnergyChanceMultiplier = 5,
		Energy =6,
	};

    ObjectsContainer multiplierContainer;
    ObjectsContainer creditContainer;
    ObjectsContainer energyContainer;
	
	void Start()
{
	    createContainers();
	}

    void createContainers()
    {
        energyContainer = new ObjectsContainer(EnergyPrefab, gameObject);
        creditContainer = new ObjectsContainer(CreditPrefab, gameObject);
		multiplierContainer = new ObjectsContainer(MultiplierPrefab, gameObject);
    }

    void selectContainer(ObjectsContainer container)
    {
    }

	public GameObject GetPowerUp(UpgradeEnum type)
	{
        switch(type)
        {
		case UpgradeEnum.Battery:
                return energyContainer.GetObject();
			case UpgradeEnum.Magnet:
				break;
           case UpgradeEnum.Coins:
                return creditContainer.GetObject();
			case UpgradeEnum.Multiplier:
				return multiplierContainer.GetObject();
        }
        // Magnet and types without a case return null, which PowerupSpawner treats as nothing
        // spawned.
        return null;
    }

    public void ReturnPowerUp(GameObject obj)
    {
        // The object must carry a PowerupCollectable; its PowerupType decides which container
        // receives the object.
        switch (obj.GetComponent<PowerupCollectable>().PowerupType)
        {
            case UpgradeEnum.Battery:
                energyContainer.ReturnObject(obj);
                break;
			case UpgradeEnum.Magnet:
				break;
            case UpgradeEnum.Coins:
                creditContainer.ReturnObject(obj);
                break;
            case UpgradeEnum.Multiplier:
                multiplierContainer.ReturnObject(obj);
                break;
        }
    }
}
