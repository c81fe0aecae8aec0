using UnityEngine;

/// <summary>
/// Hands the ranking backend on its GameObject to the game, set up with the scene's configuration.
/// </summary>
public class RankingCloudAdapter : Singleton<RankingCloudAdapter>
{
    public LeaderboardCfg[] leaderboardsCfg;
    public AchievementsCfg[] achievementsCfg;
    public AchivementReveal[] hiddenAchievements;

    public IRanking p_rankingInstance { get; private set; }

    void Awake()
    {
        p_rankingInstance = GetComponent<IRanking>();
        p_rankingInstance.Init(leaderboardsCfg, achievementsCfg, hiddenAchievements);
    }
}
