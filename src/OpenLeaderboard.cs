/*
 * Hooks the attached Button's click so that it shows the leaderboard UI through
 * LeaderboardManager.
 */
using UnityEngine;
using UnityEngine.UI;


using TalroDor.social;

public class OpenLeaderboard : MonoBehaviour {
	
	void Awake () {
		GetComponent<Button> ().onClick.AddListener (OnClicked);
	}

	void OnClicked () {
		LeaderboardManager.ShowLeaderboardUI ();
	}
}
