/*
 * Checks both ranking back ends through IRanking: the dummy one the test scene builds, and a
 * RankingCloudAdapter over GooglePlay assembled by hand. The tests cover signing in, reporting
 * scores, keeping the best one, the rank saved in player prefs across a relaunch, and how
 * achievements unlock, increment and get revealed.
 */
using UnityEngine;
using Xunit;

public class RankingTests
{
	const RCLeaderboard Board = RCLeaderboard.leaderboard_high_score;

	[Fact]
	public void DummyRankingSignsInRanksTheBestScoreAndReloadsSavedRanks()
	{
		GameScene scene = TestScene.Load();
		IRanking ranking = scene.ranking.p_rankingInstance;
		// A score reported before Login gives no ranking data, even after 6 s.
		ranking.ReportScore(Board, 50);
		Engine.Step(3f);
		Engine.Step(3f);
		Assert.Null(ranking.GetRankingData(Board));

		ranking.Login();
		Engine.Step(0.02f);
		Assert.True(ranking.p_IsAuthenticated);
		Assert.True(ranking.p_WasLoggedIn);
		ranking.ReportScore(Board, 120);
		// A lower score after 120 must not replace it; only the best is kept.
		ranking.ReportScore(Board, 80);
		Engine.Run(3f);
		RankingData data = ranking.GetRankingData(Board).Value;
		Assert.Equal(120, data.m_score);
		Assert.InRange(data.m_rank, 1, 9);
		// The rank is also saved in player prefs, where a relaunch reads it back.
		Assert.Equal(data.m_rank, PlayerPrefs.GetInt("rankhigh_score"));

		// Overwriting the saved rank with 12 shows that after the relaunch the rank is read from
		// player prefs while the score 120 comes back from the ranking itself.
		PlayerPrefs.SetInt("rankhigh_score", 12);
		ranking = TestScene.Relaunch(scene).ranking.p_rankingInstance;
		Assert.Null(ranking.GetRankingData(Board));
		ranking.Login();
		Engine.Run(2f);
		Assert.Equal(new RankingData(120, 12), ranking.GetRankingData(Board));
	}

	[Fact]
	public void GooglePlaySignsInReportsScoresAndFollowsTheAchievementRules()
	{
		Engine.Reset();
		// Casting 1 and 2 to RCAchievement gives two more achievements, set up as hidden and
		// unknown below.
		RCAchievement frenzy = RCAchievement.achievement_booster_frenzy, hidden = (RCAchievement)1, unknown = (RCAchievement)2;
		var rankingObject = new GameObject("Ranking");
		rankingObject.AddComponent<GooglePlay>();
		RankingCloudAdapter adapter = rankingObject.AddComponent<RankingCloudAdapter>();
		adapter.leaderboardsCfg = new[] { new LeaderboardCfg { leaderboardEnum = Board, leaderboardId = "high_score" } };
		adapter.achievementsCfg = new[] {
			new AchievementsCfg { achievementEnum = frenzy, achievementId = "frenzy" },
			new AchievementsCfg { achievementEnum = hidden, achievementId = "hidden" },
			new AchievementsCfg { achievementEnum = unknown, achievementId = "unknown" } };
		// Two reveal rules point at hidden: one triggered by unknown, one by frenzy.
		adapter.hiddenAchievements = new[] {
			new AchivementReveal { achivementTrigger = unknown, achivementToReveal = hidden },
			new AchivementReveal { achivementTrigger = frenzy, achivementToReveal = hidden } };
		GooglePlayManager service = GooglePlayManager.Instance;
		service.Achievements.Add(new GPAchievement { Id = "frenzy", State = GPAchievementState.STATE_REVEALED });
		// unknown is never added to the service, so only frenzy and hidden exist there, hidden
		// with 10 steps to go.
		service.Achievements.Add(new GPAchievement { Id = "hidden", State = GPAchievementState.STATE_HIDDEN, TotalSteps = 10 });
		Engine.Step(0.02f);
		IRanking ranking = adapter.p_rankingInstance;

		ranking.Login();
		Engine.Run(0.1f);
		Assert.True(ranking.p_IsAuthenticated);
		ranking.ReportScore(Board, 120);
		Engine.Run(1.5f);
		Assert.Equal(new RankingData(120, 1), ranking.GetRankingData(Board));

		ranking.AchievementIncrement(hidden, 3);
		ranking.AchievementUnlock(hidden);
		ranking.AchievementUnlock(frenzy);
		Engine.Run(0.1f);
		Assert.Equal(GPAchievementState.STATE_UNLOCKED, service.GetAchievement("frenzy").State);
		// While hidden, the achievement takes neither the increment nor the unlock.
		Assert.Equal(GPAchievementState.STATE_HIDDEN, service.GetAchievement("hidden").State);
		Assert.Equal(0, service.GetAchievement("hidden").CurrentSteps);

		// frenzy is now unlocked and is the trigger of a rule for hidden, so the check reveals
		// hidden, after which increments are counted.
		ranking.CheckAchievementNeedReveal();
		Engine.Run(0.1f);
		Assert.Equal(GPAchievementState.STATE_REVEALED, service.GetAchievement("hidden").State);
		ranking.AchievementIncrement(hidden, 3);
		Engine.Run(0.1f);
		Assert.Equal(3, service.GetAchievement("hidden").CurrentSteps);
	}
}
