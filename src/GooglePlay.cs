/*
 * Connects the game's leaderboards and achievements to Google Play services through
 * GooglePlayConnection and GooglePlayManager. Public calls map game enums to service ids and queue
 * commands, and the Q-prefixed overrides issue the service calls. Results return through static
 * events subscribed in OnEnable. A connection success sets authentication and may queue a
 * leaderboard load, score submissions are counted down before one delayed refresh, loaded
 * leaderboards fill the ranking cache, and loaded achievements trigger reveal checks. Listeners on
 * the same GameObject are told via SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class GooglePlay : PlayQueueCommand, IRanking
{
    Dictionary<RCLeaderboard, RankingData?> m_leaderboards; // just cache
    List<LeaderboardCfg> m_leaderboardMapping;
    List<AchievementsCfg> m_achievementMapping;
    List<AchivementReveal> m_hiddenAchievements;

    bool m_isAuthenticated;
    /// <summary>
    /// Starts true so the first successful connection in a session refreshes leaderboards.
    /// PlayAuthenticationSuccess clears it and AuthenticationFailedEvent sets it again. A
    /// first-ever login clears it early because score synchronization is requested instead.
    /// </summary>
    bool m_mustUpdateGooglePlayServicesAfterLogin = true;
  


    //property
    public bool p_IsAuthenticated
    {
        // Requires both the flag and a live connection, so gated calls stop as soon as the
        // connection reports disconnected, whatever the flag says.
        get { return this.m_isAuthenticated && GooglePlayConnection.Instance.IsConnected; }
    }

    /// <summary>
    /// Presence of the PlayerPrefs key marks a past login; AuthenticationFailedEvent deletes it so
    /// the next success is treated as a first login.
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
    int m_reportScoreCounter;

    public string p_playerId
    {
        get { return GooglePlayManager.Instance.player.playerId; }
    }

    public void Init(LeaderboardCfg[] leaderboardsCfg, AchievementsCfg[] achievementsCfg, AchivementReveal[] hiddenAchievements)
    {
        this.m_leaderboardMapping = leaderboardsCfg.ToList();
        this.m_achievementMapping = achievementsCfg.ToList();
        this.m_hiddenAchievements = hiddenAchievements.ToList();

        m_leaderboards = new Dictionary<RCLeaderboard, RankingData?>();
        foreach (var v in leaderboardsCfg)
        {
            m_leaderboards.Add(v.leaderboardEnum, null);
        }
        GooglePlayConnection connection = GooglePlayConnection.Instance;

    }
    public RankingData? GetRankingData(RCLeaderboard leaderboard)
    {
        return m_leaderboards[leaderboard];
    }


    public void Login()
    {
        // The outcome arrives later through PlayAuthenticationSuccess or
        // AuthenticationFailedEvent, not from this call.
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
            // Each counted report is matched by one OnScoreSubmitted event, and the refresh is
            // scheduled only when the count returns to 0; a new report cancels any pending one.
            // Example: reports for two boards raise the count to 2, and the second submitted event
            // brings it to 0 and schedules UpdateLeaderboardsScore after 0.8 s.
            this.QueueMethod(CommandType.ReportScore, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardId, score + "");
        }
    }

    public void ShowLeaderboards()
    {
        // Unlike ReportScore, the show calls are not gated on authentication.
        this.QueueMethod(CommandType.ShowLeaderboards);
    }

    public void ShowLeaderboards(RCLeaderboard leaderboard)
    {
        this.QueueMethod(CommandType.ShowLeaderboards, m_leaderboardMapping.First(v => v.leaderboardEnum == leaderboard).leaderboardId);
    }

    public void UpdateRankings()
    {
        if (this.p_IsAuthenticated)
        {
            // Queues UpdateRankings; QUpdateRankings loads leaderboards, and the loaded event
            // fills the cache in OnPlayerScoreUpdated.
            this.UpdateLeaderboardsScore();
        }
    }


    public void ShowAchievements()
    {
        this.QueueMethod(CommandType.ShowAchievements);
    }


    #region PLAY QUEUE COMMAND

    protected override void QConnect()
    {
        // Shows the login UI only for a player with no recorded past login.
        if (!this.p_WasLoggedIn)
            this.SendMessage("LoginShow");
        GooglePlayConnection.Instance.Connect();
    }
    protected override void QSubmitScore(string leaderboardId, long scores)
    {
        GooglePlayManager.Instance.SubmitScoreById(leaderboardId, scores);
    }

    protected override void QShowLeaderboard(string leaderboardId)
    {
        this.SendMessage("LeaderboardShown");
        GooglePlayManager.Instance.ShowLeaderBoardById(leaderboardId);
    }

    protected override void QShowLeaderboardsUI()
    {
        this.SendMessage("LeaderboardShown");
        GooglePlayManager.Instance.ShowLeaderBoardsUI();
    }
    protected override void QUpdateRankings()
    {
        GooglePlayManager.Instance.LoadLeaderBoards();
    }

    protected override void QShowAchievements()
    {
        this.SendMessage("LeaderboardShown");
        GooglePlayManager.Instance.ShowAchievementsUI();
    }
    protected override void QAchievementIncrement(string achievementId, int numSteps)
    {
        GooglePlayManager.Instance.IncrementAchievementById(achievementId, numSteps);
    }
    protected override void QAchievementUnlock(string achievementId)
    {
        GooglePlayManager.Instance.UnlockAchievementById(achievementId);
    }
    protected override void QAchievementReveal(string achievementId)
    {
        GooglePlayManager.Instance.RevealAchievementById(achievementId);
    }
    protected override void QLoadAchievements()
    {
        GooglePlayManager.Instance.LoadAchievements();
    }

    #endregion

    public void AchievementIncrement(RCAchievement achievement, int numsteps)
    {
        if (this.p_IsAuthenticated && numsteps > 0)
        {
            string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;

            GPAchievement ach = GooglePlayManager.Instance.GetAchievement(_achievement);
            if (ach != null)
            {

                // GetAchievement only finds achievements already loaded. A null result or any
                // state other than revealed queues nothing, so hidden or unlocked achievements are
                // not incremented.
                if (ach.State == GPAchievementState.STATE_REVEALED)
                {
                    this.QueueMethod(CommandType.AchievementIncrement, _achievement, numsteps + "");
                }
            }
        }
    }
    public void AchievementUnlock(RCAchievement achievement)
    {
        if (this.p_IsAuthenticated )
        {

            string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            GPAchievement ach = GooglePlayManager.Instance.GetAchievement(_achievement);
            if (ach != null)
            {

                if (ach.State == GPAchievementState.STATE_REVEALED)
                {
                    this.QueueMethod(CommandType.AchievementUnlock, _achievement);
                }
            }
        }
    }
    public void AchievementReveal(RCAchievement achievement)
    {
        if (this.p_IsAuthenticated)
        {

            string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
            GPAchievement ach = GooglePlayManager.Instance.GetAchievement(_achievement);
            if (ach != null)
            {

                // Only hidden achievements are revealed; revealed or unlocked ones are left alone.
                if (ach.State == GPAchievementState.STATE_HIDDEN)
                {
                    this.QueueMethod(CommandType.AchievementReveal, _achievement);
                }
            }
        }
    }


    public void CheckAchievementNeedReveal()
    {
        // Nothing can be checked before achievements have loaded.
        if (GooglePlayManager.Instance == null)
            return;
        if (GooglePlayManager.Instance.Achievements.Count <= 0)
            return;
        foreach (AchivementReveal val in m_hiddenAchievements)
        {


            // Example: with the trigger unlocked and the target hidden, a reveal is queued. A
            // target already revealed but still locked passes this test, but AchievementReveal
            // skips it because it is not hidden.
            if (this.isUnlocked(val.achivementTrigger) && !this.isUnlocked(val.achivementToReveal))
            {
                this.AchievementReveal(val.achivementToReveal);
            }

        }
    }
    bool isUnlocked(RCAchievement achievement)
    {
        string _achievement = m_achievementMapping.First(v => v.achievementEnum == achievement).achievementId;
        GPAchievement ach = GooglePlayManager.Instance.GetAchievement(_achievement);
        // An achievement that is not loaded counts as locked.
        return ach != null && ach.State == GPAchievementState.STATE_UNLOCKED;
    }

    #region API HANDLES

    void OnEnable()
    {
        // Handlers are subscribed to static events here and removed in OnDisable, so a disabled
        // component receives no service callbacks.
        base.OnEnable();
        GooglePlayConnection.ActionPlayerConnected += PlayAuthenticationSuccess;
        GooglePlayConnection.ActionPlayerDisconnected += AuthenticationFailedEvent;
        GooglePlayConnection.ActionConnectionStateChanged += OnConnectionStateChanged;
        GooglePlayManager.ActionScoreSubmited += OnScoreSubmitted;
        GooglePlayManager.ActionLeaderboardsLoaded += OnPlayerScoreUpdated;
        GooglePlayManager.ActionAchievementsLoaded += OnAchievementLoaded;
    }

    void OnDisable()
    {
        base.OnDisable();
        GooglePlayConnection.ActionPlayerConnected -= PlayAuthenticationSuccess;
        GooglePlayConnection.ActionPlayerDisconnected -= AuthenticationFailedEvent;
        GooglePlayConnection.ActionConnectionStateChanged -= OnConnectionStateChanged;
        GooglePlayManager.ActionScoreSubmited -= OnScoreSubmitted;
        GooglePlayManager.ActionLeaderboardsLoaded -= OnPlayerScoreUpdated;
        GooglePlayManager.ActionAchievementsLoaded -= OnAchievementLoaded;
    }
    void OnConnectionStateChanged(GPConnectionState gpGameState)
    {
        Debug.Log("connection changed " + gpGameState);
        // Only a disconnect changes state here; connecting is handled by
        // PlayAuthenticationSuccess.
        if (gpGameState == GPConnectionState.STATE_DISCONNECTED)
        {
            m_isAuthenticated = false;
        }
    }
    void PlayAuthenticationSuccess()
    {//GPConnectionState.STATE_CONNECTED
        m_isAuthenticated = true;
        Debug.Log("AUTHENTICATION SUCCESS");
        
            // On a first-ever login, local scores and achievements are pushed up and the
            // leaderboard refresh below is skipped. Later logins refresh only on the first success
            // after start or after a failure.
            if (!this.p_WasLoggedIn)
            {
                this.p_WasLoggedIn = true;
                this.SendMessage("SynchronizeScore", true);
                this.SendMessage("SynchronizeAchievement", true);
                m_mustUpdateGooglePlayServicesAfterLogin = false;
            }

            this.SendMessage("LoginStateChanged", true);
            if (m_mustUpdateGooglePlayServicesAfterLogin)
            {
                this.UpdateLeaderboardsScore();
            }
            // Achievements are loaded on every successful connection, and OnAchievementLoaded then
            // runs the reveal check.
            this.QueueMethod(CommandType.LoadAchievements);
        m_mustUpdateGooglePlayServicesAfterLogin = false;
    }

    private void UpdateLeaderboardsScore()
    {
        this.QueueMethod(CommandType.UpdateRankings);
    }

    void AuthenticationFailedEvent()
    {
        m_mustUpdateGooglePlayServicesAfterLogin = true;
        m_isAuthenticated = false;
        // Clearing the marker makes the next QConnect show the login UI and the next success run
        // the first-login sync. PlayerScoreUpdated is also sent, though the cache is left
        // unchanged.
        this.p_WasLoggedIn = false;
        Debug.Log("AUTHENTICATION FAILED");
        this.SendMessage("LoginStateChanged", false);
        this.SendMessage("PlayerScoreUpdated");
    }



    void OnPlayerScoreUpdated(GooglePlayResult gpResult)
    {
        Debug.Log(" ::  " + gpResult.response + " : " + gpResult.message + " : " + gpResult.isSuccess );
        GPScore playerScore = null;
        foreach (LeaderboardCfg cfg in m_leaderboardMapping)
        {
            string _leaderboard = cfg.leaderboardId;
            RCLeaderboard leaderboardEnum = cfg.leaderboardEnum;
            if (GooglePlayManager.Instance.GetLeaderBoard(_leaderboard) != null)
            {
                // Prefers the all-time global score. If its rank is -1, the all-time friends score
                // is used instead, and the board is skipped when that is missing too. Boards
                // without loaded data keep their cache entry.
                if ((playerScore = GooglePlayManager.Instance.GetLeaderBoard(_leaderboard).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL)) != null)
                {
                    if (playerScore.Rank == -1)
                    {
                        if ((playerScore = GooglePlayManager.Instance.GetLeaderBoard(_leaderboard).GetCurrentPlayerScore(GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS)) == null)
                            continue;

                    }

                    m_leaderboards[leaderboardEnum] = new RankingData(playerScore.LongScore, playerScore.Rank);
                    // One notification 1.5 s later covers all boards updated in this pass, rather
                    // than one per board.
                    if (!this.IsInvoking("ScoreUpdatedNotify"))
                       this.Invoke("ScoreUpdatedNotify", 1.5f);
                }

            }

            
        }


    }


    void OnScoreSubmitted(GP_LeaderboardResult gpResult)
    {
        m_reportScoreCounter--;

        if (m_reportScoreCounter == 0)
        {
            //NOTE : -- > this call will update PlayerScore
            this.Invoke("UpdateLeaderboardsScore",  0.8f);
        }
        
    }
    
    void ScoreUpdatedNotify()
    {
        this.SendMessage("PlayerScoreUpdated");
    }
    void OnAchievementUpdated(GP_AchievementResult gpResult)
    {
        this.SendMessage("OnAchievementsUpdated");
    }
    void OnAchievementLoaded(GooglePlayResult  googlePlayResult)
    {
        // Sent by message, so CheckAchievementNeedReveal runs on every component of this
        // GameObject that defines it, not only this one.
        this.SendMessage("CheckAchievementNeedReveal");
    }
    

    #endregion

}
