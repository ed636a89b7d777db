using UnityEngine;
using UnityEngine.UI;

public class SetText: MonoBehaviour
{
	public string iOSText = "Open Leaderboard";
	public string AndroidText = "Open Leaderboard";



	/// <summary>
	/// Requires a Text component on this GameObject, or Awake throws.
	/// </summary>
	void Awake()
	{
		// Set the "Leaderboard" Text of the Button, using the Android String defined in the Inspector
		GetComponent<Text> ().text = AndroidText;
	}
}
