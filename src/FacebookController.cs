/*
 * Shares a link carrying the player's score through the Facebook SDK. ClickShare initializes the
 * SDK, and OnInitComplete reads the TotalScore text as an integer, builds the share title from it
 * and posts. PostReturn logs the result's error field.
 */
using UnityEngine;
using Facebook.Unity;
using System;
using UnityEngine.UI;

public class FacebookController : MonoBehaviour {

	public FacebookController () {
	}

	public void ClickShare () {
		FB.Init(OnInitComplete);
	}

	private void PostReturn (IShareResult result) {
		Debug.Log(result.Error);
	}

	private void OnInitComplete () {
		// Score
		int score = int.Parse(GameObject.Find("TotalScore").GetComponent<Text>().text);

		FB.ShareLink(new Uri("http://www.game-studio.example/"), 
									"I just got " + score + " points in ChickenPOP!", 
									"See if you can beat my high score! It's available for iOS and Android.", 
									new Uri("http://www.game-studio.example/images/chickenpop-promo_fb.png"), 
									PostReturn);
	}
}
