/*
 * Drives a scripted ending: a hand lowers to a set height, flicks the player's skeleton loose
 * under heavy gravity, and then carries the scores into GameSystem's static fields before fading
 * into the "First" scene. Other scripts trigger it by setting the public start or placeBeam flags,
 * and each flag is cleared on the frame it acts.
 */
using UnityEngine;

public class GodHand : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}



    public bool start;
    public bool placeBeam;
    public GameObject beam;
    public Sprite flick;

	// Update is called once per frame
	void Update () {

        if (placeBeam) {
            placeBeam = false;
            Instantiate(beam, new Vector3(0, 633f, 0), Quaternion.identity);
        }
		else if (start) {
            if (transform.position.y > 653.5) { // adjust if needed for screen height
                transform.position = new Vector3(0, transform.position.y - Time.deltaTime * 1.25f, -0.5f);

            }
            else {
                // Clearing start stops this branch from running again, so Flick is scheduled only
                // once.
                Invoke("Flick", 2f);
                start = false;
            }
        }

	}




    void Flick() {

        FindObjectOfType<SFXGlobal>().PlaySmack();

        gameObject.GetComponent<SpriteRenderer>().sprite = flick;
        Destroy(GameObject.Find("Bottom"));

        Transform skelTrack = GameObject.Find("Skeleton").transform;
        PlayerController player = FindObjectOfType<PlayerController>();

        // The skeleton is released and gravity is raised, so it drops for the 2 s before the next
        // scene loads.
        player.SetSkeletonKinematic(false, skelTrack, true);

        Physics.gravity = new Vector3(0, -50, 0); // increase gravity so he falls faster (drama)

        Invoke("LoadNextLevel", 2f);
    }

    void LoadNextLevel() {
        GameSystem.gameLevel = 1; // in-game level 1
        // With gameLoop set, GameSystem.Awake spawns the player at a vortex and skips its level-1
        // score reset.
        GameSystem.gameLoop = true; // start at the vortex
        GameSystem.bonusScore += FindObjectOfType<PlayerController>().bonusScore;
        // The bonus is added to the static scores rather than replacing them, so points carry into
        // the looped run.
        GameSystem.heightScore += 650; 

        // Fade before switch
        
        GameObject hider = GameObject.Find("Hider");
        FadeIn fi = hider.AddComponent<FadeIn>();
        fi.fadeWait = 0f;
        fi.fadeSpeed = 1f;
        

        LoadScene ls = hider.AddComponent<LoadScene>();
        ls.SetUp(3f, "First");

    }


}
