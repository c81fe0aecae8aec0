// Stand-in for the Google Play games plug-in. Connect signs the local player in. The achievement list
// is the service's data, filled by its caller; unlock, reveal and increment change the states. Each
// board keeps the player's best score, and the only player ranks 1. Each call raises its event.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_CONNECTED,
	STATE_DISCONNECTED
}

public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public enum GPBoardTimeSpan
{
	ALL_TIME
}

public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}

public class GooglePlayResult
{
	public int response;
	public string message;

	public bool isSuccess
	{
		get { return response == 0; }
	}
}

public class GP_LeaderboardResult : GooglePlayResult
{
}

public class GP_AchievementResult : GooglePlayResult
{
}

public class GooglePlayerTemplate
{
	public string playerId;
}

public class GPAchievement
{
	public string Id { get; set; }
	public GPAchievementState State { get; set; }
	public int CurrentSteps { get; set; }
	public int TotalSteps { get; set; }
}

public class GPScore
{
	public int Rank;
	public long LongScore;
}

public class GPLeaderBoard
{
	internal long m_best;

	public GPScore GetCurrentPlayerScore(GPBoardTimeSpan timeSpan, GPCollectionType collection)
	{
		// Both arguments are ignored: every span and collection gives the same score at rank 1,
		// unlike Play Games.
		return new GPScore { Rank = 1, LongScore = m_best };
	}
}

public class GooglePlayConnection
{
	static GooglePlayConnection s_instance;

	public static event Action ActionPlayerConnected;
	public static event Action ActionPlayerDisconnected;
	public static event Action<GPConnectionState> ActionConnectionStateChanged;

	public static GooglePlayConnection Instance
	{
		get { return s_instance ?? (s_instance = new GooglePlayConnection()); }
	}

	public bool IsConnected { get; private set; }

	public void Connect()
	{
		IsConnected = true;
		GooglePlayManager.Instance.player = new GooglePlayerTemplate { playerId = SystemInfo.deviceUniqueIdentifier };
		ActionConnectionStateChanged?.Invoke(GPConnectionState.STATE_CONNECTED);
		ActionPlayerConnected?.Invoke();
	}

	internal static void Clear()
	{
		s_instance = null;
		ActionPlayerConnected = null;
		ActionPlayerDisconnected = null;
		ActionConnectionStateChanged = null;
	}
}

public class GooglePlayManager
{
	static GooglePlayManager s_instance;

	public static event Action<GP_LeaderboardResult> ActionScoreSubmited;
	public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;
	public static event Action<GooglePlayResult> ActionAchievementsLoaded;

	Dictionary<string, GPLeaderBoard> m_leaderBoards = new Dictionary<string, GPLeaderBoard>();

	public static GooglePlayManager Instance
	{
		get { return s_instance ?? (s_instance = new GooglePlayManager()); }
	}

	public GooglePlayerTemplate player { get; internal set; }
	public List<GPAchievement> Achievements { get; } = new List<GPAchievement>();

	public GPAchievement GetAchievement(string achievementId)
	{
		return Achievements.Find(a => a.Id == achievementId);
	}

	public void UnlockAchievementById(string achievementId)
	{
		GPAchievement achievement = GetAchievement(achievementId);
		if (achievement != null) achievement.State = GPAchievementState.STATE_UNLOCKED;
	}

	public void RevealAchievementById(string achievementId)
	{
		GPAchievement achievement = GetAchievement(achievementId);
		if (achievement != null && achievement.State == GPAchievementState.STATE_HIDDEN) achievement.State = GPAchievementState.STATE_REVEALED;
	}

	public void IncrementAchievementById(string achievementId, int numSteps)
	{
		GPAchievement achievement = GetAchievement(achievementId);
		if (achievement == null) return;
		// Steps can run past TotalSteps here, while Play Games caps them at the total.
		achievement.CurrentSteps += numSteps;
		if (achievement.CurrentSteps >= achievement.TotalSteps) achievement.State = GPAchievementState.STATE_UNLOCKED;
	}

	public void LoadAchievements()
	{
		ActionAchievementsLoaded?.Invoke(new GooglePlayResult { message = Achievements.Count + " achievements loaded" });
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		if (!m_leaderBoards.TryGetValue(leaderboardId, out GPLeaderBoard board))
			m_leaderBoards[leaderboardId] = board = new GPLeaderBoard();
		// A higher score always wins here, though a Play Games board can rank lower scores first.
		board.m_best = Math.Max(board.m_best, score);
		ActionScoreSubmited?.Invoke(new GP_LeaderboardResult { message = "Score submitted to " + leaderboardId });
	}

	public void LoadLeaderBoards()
	{
		ActionLeaderboardsLoaded?.Invoke(new GooglePlayResult { message = m_leaderBoards.Count + " leaderboards loaded" });
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		return m_leaderBoards.TryGetValue(leaderboardId, out GPLeaderBoard board) ? board : null;
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		Debug.Log("Play games: leaderboard " + leaderboardId + " shown");
	}

	public void ShowLeaderBoardsUI()
	{
		Debug.Log("Play games: leaderboards shown");
	}

	public void ShowAchievementsUI()
	{
		Debug.Log("Play games: achievements shown");
	}

	internal static void Clear()
	{
		s_instance = null;
		ActionScoreSubmited = null;
		ActionLeaderboardsLoaded = null;
		ActionAchievementsLoaded = null;
	}
}
