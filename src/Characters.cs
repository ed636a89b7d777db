using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The playable characters by number (0 Hen, 1 Rooster, 2 Spacey, 3 Chicky, 4 Baby Cow, 5 Golden
/// Goose), how each is unlocked, and the saved choice and unlocks, kept in PlayerPrefs.
/// </summary>
public class Characters : MonoBehaviour {

	public const int Spacey = 2;
	public const int BabyCow = 4;
	public const int GoldGoose = 5;

	// Unlock types
	public const int Free = 0;
	public const int Video = 1;
	public const int Space = 2;
	public const int Buy = 3;

	public static int[] UnlockType = {Free, Video, Space, Buy, Buy, Buy};
	/// <summary>
	/// Price shown on the Buy button, by character number; a placeholder until the store's prices are read.
	/// </summary>
	public static float[] Cost = {0f, 0f, 0f, 0.99f, 0.99f, 0.99f};

	public GameObject[] characterObjects;

	public int GetSavedCharacter () {
		return PlayerPrefs.GetInt("Character", 0);
	}

	public void SetSavedCharacter (int character) {
		PlayerPrefs.SetInt("Character", character);
		PlayerPrefs.Save();
	}

	public bool IsCharacterUnlocked (int character) {
		return UnlockType[character] == Free || PlayerPrefs.GetInt("Unlocked" + character, 0) == 1;
	}

	/// <summary>
	/// Pass save false when the caller saves PlayerPrefs itself right after.
	/// </summary>
	public void SetPlayerUnlocked (int character, bool save) {
		PlayerPrefs.SetInt("Unlocked" + character, 1);
		if(save) {
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Shows a video ad; only a fully watched ad unlocks the character.
	/// </summary>
	public void PlayVideoUnlock (int character) {
		if(Advertisement.IsReady()) {
			ShowOptions options = new ShowOptions();
			options.resultCallback = (ShowResult result) => {
				if(result == ShowResult.Finished) {
					SetPlayerUnlocked(character, true);
				}
			};
			Advertisement.Show(options);
		}
	}
}
