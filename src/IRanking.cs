/*
 * Declares the ranking backend contract and the data it exchanges. Enums name the game's one
 * leaderboard and one achievement, and serializable config entries pair each enum value with a
 * backend id. Reveal rules pair a trigger achievement with the one it reveals, and RankingData
 * pairs a score with a rank. RankingCloudAdapter passes the three config arrays to Init at Awake.
 */
using System;

/// <summary>
/// A ranking backend (DummyRanking or GooglePlay): sign-in, leaderboards and achievements.
/// </summary>
public interface IRanking
{
    bool p_IsAuthenticated { get; }
    bool p_WasLoggedIn { get; set; }
    string p_playerId { get; }

    void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg, AchivementReveal[] hiddenAchievements);
    void Login();
    void ReportScore(RCLeaderboard leaderboard, long score);
    void ShowLeaderboards();
    void ShowLeaderboards(RCLeaderboard leaderboard);
    void UpdateRankings();
    /// <summary>
    /// The result is nullable, so an implementation can return null when it holds nothing for the
    /// board.
    /// </summary>
    RankingData? GetRankingData(RCLeaderboard leaderboard);
    void ShowAchievements();
    void AchievementIncrement(RCAchievement achievement, int numsteps);
    void AchievementUnlock(RCAchievement achievement);
    void AchievementReveal(RCAchievement achievement);
    void CheckAchievementNeedReveal();
}

public enum RCLeaderboard
{
    leaderboard_high_score
}

public enum RCAchievement
{
    achievement_booster_frenzy
}

[Serializable]
public class LeaderboardCfg
{
    public RCLeaderboard leaderboardEnum;
    public string leaderboardId;
    public string leaderboardName;
}

[Serializable]
public class AchievementsCfg
{
    public RCAchievement achievementEnum;
    public string achievementId;
}

[Serializable]
public class AchivementReveal
{
    public RCAchievement achivementTrigger;
    public RCAchievement achivementToReveal;
}

public struct RankingData
{
    public long m_score;
    public int m_rank;

    public RankingData(long score, int rank)
    {
        m_score = score;
        m_rank = rank;
    }
}
