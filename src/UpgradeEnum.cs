/// <summary>
/// Upgrade kinds; GameScene configures upgrades for every kind except Magnet.
/// </summary>
public enum UpgradeEnum
{
	Battery,
	Magnet,
	Coins,
	Multiplier
}
