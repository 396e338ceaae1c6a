using UnityEngine;

/// <summary>
/// The game services front end: achievements and leaderboards go through the engine's Social.
/// </summary>
public static class AchCommon_Script {

	public static void ReportAchievement(int id){
		Social.ReportProgress("achievement_" + id, 100.0, null);
	}

	public static void ReportScore(LeaderboardNames board, int score){
		Social.ReportScore(score, board.ToString(), null);
	}

	public static void ShowDashboard(){
		Social.ShowAchievementsUI();
	}

	public static void ShowDashboardLeaderboard(){
		Social.ShowLeaderboardUI();
	}
}
