/*
 * Handles menu buttons that switch scenes, save a starting-level choice or set an ads flag. Every
 * scene switch goes through loadNewScene, which acts only on the first request, plays the button
 * sound, fades the Hider object and adds a LoadScene component set to load the scene after one
 * second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ReplayButton : MonoBehaviour {

    private bool hasBeenClicked = false;

    public AudioClip buttonSound;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ReloadStart() {
        GameSystem.gameLoop = false;
        GameSystem.freshStart = true;

        // The slider value is saved only when the LevelPicker key already exists. Picks 1 and 2
        // request Second or Third, and because that first request sets hasBeenClicked, the later
        // call for First is ignored.
        if(PlayerPrefs.HasKey("LevelPicker")) {
            int picked = Mathf.FloorToInt(GameObject.Find("StartLevelSlider").GetComponent<Slider>().value);
            PlayerPrefs.SetInt("LevelPicker", picked);
            PlayerPrefs.Save();
            if (picked == 1) {
                loadNewScene("Second");
            } else if (picked == 2) {
                loadNewScene("Third");
            }
        }

        loadNewScene("First");
    }

    public void LoadMenu() { 
        loadNewScene("TitleScreen");
    }

    public void LoadTutorial() {
        loadNewScene("Tutorial");
    }

    void loadNewScene(string scene) {
        if (hasBeenClicked == false) {
            Debug.Log("Loading " + scene);
            hasBeenClicked = true;
            GameSystem.gameLevel = 1; // a menu load starts from level 1; Second sets its own level in RocketController.Awake
            AudioSource buttonSrc = GameObject.Find("UserInterface").GetComponent<AudioSource>();
            buttonSrc.PlayOneShot(buttonSound);
            GameObject hider = GameObject.Find("Hider");

            FadeIn fin = hider.AddComponent<FadeIn>();
            fin.fadeSpeed = 1.0f;

            LoadScene loadComp = gameObject.AddComponent<LoadScene>();
            loadComp.SetUp(1.0f, scene);
        }
    }

    public void disableAds() {
        PlayerPrefs.SetInt("AdsDisabled", 1);
        PlayerPrefs.Save();
    }
}
