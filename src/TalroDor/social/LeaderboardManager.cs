using UnityEngine;

namespace TalroDor.social
{
	/// <summary>
	/// Signs in to the platform's leaderboards and reports to the board of the current scene.
	/// </summary>
	public static class LeaderboardManager
	{
		/// <summary>
		/// The board of the current scene, set by its LeaderboardInit.
		/// </summary>
		public static string LEADERBOARDID;

		public static bool LEADERBOARD_INIT_IS_INITIALIZED;

		public static void Init()
		{
			Social.localUser.Authenticate(success => Debug.Log("Leaderboard sign-in: " + (success ? "done" : "failed")));
		}

		public static void ReportScore(int score)
		{
			Social.ReportScore(score, LEADERBOARDID, success => Debug.Log("Score " + score + " reported: " + success));
		}

		public static void ShowLeaderboardUI()
		{
			Social.ShowLeaderboardUI();
		}
	}
}
