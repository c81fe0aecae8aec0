/// <summary>
/// Plain record of one promoted game: its name, store id and selection weight.
/// </summary>
public class GamesInfo
{
	public GamesInfo(string gameName, string gameID, float probability)
	{
		GameName = gameName;
		GameID = gameID;
		Probability = probability;
	}

	public string GameName { get; set; }
	public string GameID { get; set; }
	public float Probability { get; set; }
}
