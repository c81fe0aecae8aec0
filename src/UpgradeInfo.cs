using UnityEngine;

/// <summary>
/// One upgrade of the player's and the level it has reached.
/// </summary>
[System.Serializable]
public class UpgradeInfo {

	public UpgradeEnum type;
	public int currentLevel;

	public int GetCurrentLevel()
	{
		return currentLevel;
	}
}
