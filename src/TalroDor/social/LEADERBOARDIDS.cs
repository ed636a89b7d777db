namespace TalroDor.social
{
	/// <summary>
	/// The leaderboard ID of a scene, set in the Inspector.
	/// </summary>
	[System.Serializable]
	public class LEADERBOARDIDS
	{
		public string LEADERBOARDID;
	}
}
