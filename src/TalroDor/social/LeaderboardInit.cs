using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.social
{
	/// <summary>
	/// This is used instead of the Awake() Function in the Leaderboard Class, so we can have different IDs per Scene.
	/// </summary>
	public class LeaderboardInit: MonoBehaviour
	{
		/// <summary>
		/// Contains both IDs of the Leaderboards.
		/// </summary>
		public LEADERBOARDIDS leaderboardIds; 

		/// <summary>
		/// Used internally to set both IDs of the Leaderboards.
		/// </summary>
		public void SetLEADERBORDIDS(LEADERBOARDIDS t)
		{
			leaderboardIds = t;
		}

		/// <summary>
		/// Runs as a coroutine, and each yield return 0 defers the next step by one frame.
		/// </summary>
		IEnumerator Start()
		{
			// Wait a Frame, to give all other Scripts time to react on OnDestroy()
			yield return 0;

			// Replace the former Leaderboard ID (e.g. from the last Scene) with the one of this Scene
			LeaderboardManager.LEADERBOARDID = leaderboardIds.LEADERBOARDID;

			PlayerPrefs.Save();

			yield return 0;

			// If the Plugin has not yet been initialized (e.g. OnStart()), do it now
			// This is a safeguard for when the Leaderboard Script is not in the first loaded Scene.
			if (!LeaderboardManager.LEADERBOARD_INIT_IS_INITIALIZED) {
				// The flag is set after Init, so a LeaderboardInit in a later scene skips Init.
				LeaderboardManager.Init();
			}

			// Destroy this Script
			LeaderboardManager.LEADERBOARD_INIT_IS_INITIALIZED = true;
			// Destroys the whole GameObject, not just this component, so nothing else should live
			// on it.
			Destroy (gameObject);
		}
	}
}
