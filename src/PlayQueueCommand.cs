/*
 * Lets a ranking backend queue calls and run them later on its own coroutine. RunCommand turns
 * each queued CommandType and its string arguments into a call to the matching abstract Q method
 * that a subclass implements. Only the coroutine stops on disable, so commands queued meanwhile
 * wait in m_commands until the component is enabled again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum CommandType
{
    Login,
    ReportScore,
    ShowLeaderboards,
    UpdateRankings,
    ShowAchievements,
    AchievementIncrement,
    AchievementUnlock,
    AchievementReveal,
    LoadAchievements
}

/// <summary>
/// Queued ranking commands run in order, one a frame, while the component is enabled; their arguments
/// travel as strings.
/// </summary>
public abstract class PlayQueueCommand : MonoBehaviour
{
    Queue<KeyValuePair<CommandType, string[]>> m_commands = new Queue<KeyValuePair<CommandType, string[]>>();

    /// <summary>
    /// Example: QueueMethod(CommandType.ReportScore, "high_score", "1200") queues the args
    /// "high_score" and "1200".
    /// </summary>
    public void QueueMethod(CommandType type, params string[] args)
    {
        m_commands.Enqueue(new KeyValuePair<CommandType, string[]>(type, args));
    }

    protected void OnEnable()
    {
        // The coroutine is started by name so that OnDisable can stop it by the same name.
        StartCoroutine("RunCommands");
    }

    protected void OnDisable()
    {
        StopCoroutine("RunCommands");
    }

    IEnumerator RunCommands()
    {
        while (true)
        {
            // An empty queue just yields, and at most one command runs per frame, so three queued
            // commands take three frames.
            if (m_commands.Count > 0)
                RunCommand(m_commands.Dequeue());
            yield return null;
        }
    }

    void RunCommand(KeyValuePair<CommandType, string[]> command)
    {
        string[] args = command.Value;
        switch (command.Key)
        {
            case CommandType.Login:
                QConnect();
                break;
            case CommandType.ReportScore:
                // args[0] is the leaderboard id and args[1] the score as text. Missing or
                // non-numeric arguments throw, which ends RunCommands until the component is
                // re-enabled.
                QSubmitScore(args[0], long.Parse(args[1]));
                break;
            case CommandType.ShowLeaderboards:
                // One argument shows that board; none shows the UI of all leaderboards.
                if (args.Length > 0)
                    QShowLeaderboard(args[0]);
                else
                    QShowLeaderboardsUI();
                break;
            case CommandType.UpdateRankings:
                QUpdateRankings();
                break;
            case CommandType.ShowAchievements:
                QShowAchievements();
                break;
            case CommandType.AchievementIncrement:
                QAchievementIncrement(args[0], int.Parse(args[1]));
                break;
            case CommandType.AchievementUnlock:
                QAchievementUnlock(args[0]);
                break;
            case CommandType.AchievementReveal:
                QAchievementReveal(args[0]);
                break;
            case CommandType.LoadAchievements:
                QLoadAchievements();
                break;
        }
    }

    protected abstract void QConnect();
    protected abstract void QSubmitScore(string leaderboardId, long scores);
    protected abstract void QShowLeaderboard(string leaderboardId);
    protected abstract void QShowLeaderboardsUI();
    protected abstract void QUpdateRankings();
    protected abstract void QShowAchievements();
    protected abstract void QAchievementIncrement(string achievementId, int numSteps);
    protected abstract void QAchievementUnlock(string achievementId);
    protected abstract void QAchievementReveal(string achievementId);
    protected abstract void QLoadAchievements();
}
