/*
 * Simulates the leaderboard and achievement service offline, using the same queued command flow as
 * the real backend but keeping scores in PlayerPrefs. Init builds the enum-to-id lists and a null
 * cache entry per leaderboard, and a queued Login connects and authenticates at once. Each
 * reported score is counted, then written by the SubmitScore coroutine with a random rank. Once
 * the count drains, a delayed UpdateRankings reloads the cache from PlayerPrefs and sends
 * PlayerScoreUpdated. Listeners on the same GameObject learn of each step through SendMessage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DummyRanking : PlayQueueCommand, IRanking
{
    /// <summary>
    /// Set only in QConnect and never cleared here, so the gated public methods do nothing until a
    /// queued Login has run.
    /// </summary>
    bool m_isAuthenticated;

    //property
    public bool p_IsAuthenticated
    {
        get { return this.m_isAuthenticated; }
    }

    /// <summary>
    /// The key's presence, not its value, records a past login and survives restarts; assigning
    /// false deletes it.
    /// </summary>
    public bool p_WasLoggedIn
    {
        get
        {
            return PlayerPrefs.HasKey("__SocialLogged");
        }
        set
        {
            if (value) PlayerPrefs.SetInt("__SocialLogged", 1);
            else PlayerPrefs.DeleteKey("__SocialLogged");
        }
    }
    //
    int m_reportScoreCounter;

    /// <summary>
    /// Entries start null in Init and are replaced by SubmitScore and UpdateRank.
    /// </summary>
    Dictionary<RCLeaderboard, RankingData?> m_leaderboards; // just cache
    List<LeaderboardCfg> m_leaderboardMapping;
    List<AchievementsCfg> m_achievementMapping;
    List<AchivementReveal> m_hiddenAchievements;

    public string p_playerId
    {
        get { return "playerid1"; }
    }

    public void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg,AchivementReveal[] hiddenAchievements)
    {
        // The .First lookups on these lists throw InvalidOperationException when an enum has no
        // config entry.
        this.m_leaderboardMapping = leaderboardsCfg.ToList();
        this.m_achievementMapping = achievementsCfg.ToList();
        this.m_hiddenAchievements = hiddenAchievements.ToList();

        m_leaderboards = new Dictionary<RCLeaderboard, RankingData?>();
        foreach (var v in leaderboardsCfg)
        {
            // Add throws ArgumentException if two configs share a leaderboardEnum, so each enum
            // must appear once.
            m_leaderboards.Add(v.leaderboardEnum, null);
        }
        GooglePlayConnection connection = GooglePlayConnection.Instance;

    }


    public void Login()
    {
        if (!this.p_WasLoggedIn) this.SendMessage("LoginShow");
        this.QueueMethod(CommandType.Login);
    }

    public void ReportScore(RCLeaderboard leaderboard, long score)
    {
        if (this.p_IsAuthenticated)
        {
            //count << 因為是loop
            m_reportScoreCounter++;
            // stop past update call 
            if (this.IsInvoking("UpdateLeaderboardsScore"))
                this.CancelInvoke("UpdateLeaderboardsScore");
            // Example: three quick reports raise the counter to 3. QSubmitScore lowers it once per
            // submission, and only the third, reaching 0, schedules the refresh, since each new
            // report cancels any pending one.
            this.QueueMethod(CommandType.ReportScore, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardId, score + "");
        }
    }

    public void ShowLeaderboards()
    {
        if (this.p_IsAuthenticated)
        {
            this.SendMessage("LeaderboardShown");
            this.QueueMethod(CommandType.ShowLeaderboards);
        }
    }

    public void ShowLeaderboards(RCLeaderboard leaderboard)
    {
        if (this.p_IsAuthenticated)
        {
            this.SendMessage("LeaderboardShown");
            // Passes leaderboardName rather than leaderboardId; QShowLeaderboard in this class
            // ignores its argument.
            this.QueueMethod(CommandType.ShowLeaderboards, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardName);
        }
    }

    public void UpdateRankings()
    {
        if (this.p_IsAuthenticated)
        {
            this.QueueMethod(CommandType.UpdateRankings);
        }
    }

    public RankingData? GetRankingData(RCLeaderboard leaderboard)
    {
        // Returns null until a score is submitted or loaded; a leaderboard not given to Init
        // throws KeyNotFoundException.
        return m_leaderboards[leaderboard];
    }

    public void ShowAchievements()
    {
        if (this.p_IsAuthenticated)
        {
            this.SendMessage("LeaderboardShown");
        }
    }
    public void AchievementIncrement(RCAchievement achievement, int numsteps)
    {
        // Zero or negative step counts are ignored.
        if (this.p_IsAuthenticated && numsteps > 0)
        {
            // Achievement calls bypass the queue and go directly to GooglePlayManager; the Q
            // achievement overrides below are empty.
            string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;

             GooglePlayManager.Instance.IncrementAchievementById(_achievement , numsteps);
        }
    }
    public void AchievementUnlock(RCAchievement achievement)
    {
     
        if (this.p_IsAuthenticated)
        {
            string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            GooglePlayManager.Instance.UnlockAchievementById(_achievement );
        }
    }
    public void AchievementReveal(RCAchievement achievement)
    {

        if (this.p_IsAuthenticated)
        {
            string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;

            GooglePlayManager.Instance.RevealAchievementById(_achievement);
        }
    }

    public void CheckAchievementNeedReveal()
    {
    }

    #region PLAY QUEUE COMMAND


    /// <summary>
    /// Authenticates immediately. A first-ever login asks listeners to push local scores and
    /// achievements, while a returning player instead queues UpdateRankings to reload the stored
    /// values.
    /// </summary>
    protected override void QConnect()
    {
        if (this.p_WasLoggedIn == false)
        {
            this.p_WasLoggedIn = true;
            m_isAuthenticated = true;
            this.SendMessage("LoginShow");
            this.SendMessage("SynchronizeScore", true);
            this.SendMessage("SynchronizeAchievement", true);
            this.SendMessage("LoginStateChanged", true);
        }
        else
        {
            this.p_WasLoggedIn = true;
            m_isAuthenticated = true;
            this.SendMessage("LoginStateChanged", true);
            this.QueueMethod(CommandType.UpdateRankings);
        }
    }

    void Bridge_OnApplicationPause(bool paused)
    {
    }



    protected override void QSubmitScore(string leaderboardId , long scores)
    {
        this.m_reportScoreCounter--;
        StartCoroutine(SubmitScore(leaderboardId, scores));

        // The 1 s delay outlasts SubmitScore's 0.7 s wait, so the last PlayerPrefs write lands
        // before the refresh is queued.
        if (this.m_reportScoreCounter == 0)
        {
            //NOTE : -- > this call will update PlayerScore
            this.Invoke("UpdateLeaderboardsScore", 1);
        }
    }
    IEnumerator SubmitScore(string leaderboardId, long score)
    {
        yield return new WaitForSeconds(0.7f);
        foreach (LeaderboardCfg cfg in m_leaderboardMapping)
        {
            string _leaderboard = cfg.leaderboardId;
            if (leaderboardId.Equals(_leaderboard))
            {
                RCLeaderboard leaderboardEnum = cfg.leaderboardEnum;

                // With no cached entry the old score is -1, so any non-negative first score is
                // kept. Example: cached 500 and submitted 300 keeps 500; submitted 800 gives 800.
                long oldScore = m_leaderboards[leaderboardEnum] != null ? m_leaderboards[leaderboardEnum].Value.m_score : -1;
                long newScore =  (score > oldScore) ? score : oldScore;

                // Integer Range excludes the upper bound, giving a rank of 1 to 9 on every
                // submission.
                int rank = UnityEngine.Random.Range(1,10);

                m_leaderboards[leaderboardEnum] = new RankingData(newScore, rank);

                // UpdateRank reads these rank and score keys back into the cache.
                PlayerPrefs.SetInt("rank" + _leaderboard, rank);
                PlayerPrefs.SetInt("score" + _leaderboard, (int)newScore);
            }
        }
    }
    private void UpdateLeaderboardsScore()
    {
        this.QueueMethod(CommandType.UpdateRankings);
    }


    protected override void QShowLeaderboard(string leaderboardId)
    {
        this.SendMessage("LoginShow");
    }

    protected override void QShowLeaderboardsUI()
    {
        this.SendMessage("LoginShow");
    }

    protected override void QUpdateRankings()
    {
        // UpdateRank runs 1.5 s later and rebuilds the cache from PlayerPrefs.
        this.Invoke("UpdateRank", 1.5f);
    }

    void UpdateRank()
    {
        foreach (LeaderboardCfg cfg in m_leaderboardMapping)
        {
            string _leaderboard = cfg.leaderboardId;
            // Leaderboards with no stored rank keep their current cache entry; PlayerScoreUpdated
            // is sent regardless.
            if (PlayerPrefs.HasKey("rank" + _leaderboard))
            {
                RCLeaderboard leaderboardEnum = cfg.leaderboardEnum;
                m_leaderboards[leaderboardEnum] = new RankingData(PlayerPrefs.GetInt("score" + _leaderboard, 0), PlayerPrefs.GetInt("rank" + _leaderboard, 0));
            }

        }



        this.SendMessage("PlayerScoreUpdated");
    }

    protected override void QShowAchievements()
    {
        this.SendMessage("LoginShow");
    }

    protected override void QAchievementIncrement(string achivementId, int numSteps)
    {
    }
    protected override void QAchievementUnlock(string achivementId)
    {
    }
    protected override void QAchievementReveal(string achivementId)
    {
    }
    protected override void QLoadAchievements()
    {
    }

    #endregion




}
