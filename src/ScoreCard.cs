using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;

/// <summary>
/// Sits on the TotalScore text. At game over it writes the total (height plus this run's and the
/// carried bonus) and saves GameLast, the end of play that the ad timing reads.
/// </summary>
public class ScoreCard : MonoBehaviour {

	public bool gameOver;
	private bool written;

	private void Update () {
		if(gameOver && !written) {
			written = true;
			PlayerController player = FindObjectOfType<PlayerController>();
			int total = player.heightScore + player.bonusScore + GameSystem.bonusScore;
			GetComponent<Text>().text = total.ToString();

			PlayerPrefs.SetString("GameLast", DateTime.Now.ToString(CultureInfo.InvariantCulture));
			PlayerPrefs.Save();
		}
	}
}
