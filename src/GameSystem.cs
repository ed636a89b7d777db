// Main Script that runs the Game
using UnityEngine;
using UnityEngine.UI;

// Ads
using UnityEngine.Advertisements;
using System;
using System.Globalization;

/// <summary>
/// Runs the level spawners each physics step, places the player at scene load, gates the video ad
/// on play time and pauses the game when the app is left.
/// </summary>
public class GameSystem : MonoBehaviour {

    // Game Level
    public static int gameLevel = 1;
    /// <summary>
    /// When set, the next Awake zeroes both static scores once and clears this flag.
    /// </summary>
    public static bool freshStart;

    // Tutorial?
    public bool tutorial;


    // Play Area Bounds (this is to position off-screen by.  we needs sprite bounds to work properly!)
    public float boundsLeft;
    public float boundsRight;


    /*      Bees     */
    public GameObject beePrefab;
    public int level = 1;
    /// <summary>
    /// Level 1 keeps the live bee count topped up to this number every physics step.
    /// </summary>
    private int maxBees = 30;
    private float beeOffset = 1f;

    /*      Goose    */
    public GameObject goosePrefab;
    public float gooseOffset = 3f;

    /*      Satellite    */
    public GameObject satellite1Prefab;
    public GameObject satellite2Prefab;
    public float satelliteOffset = 3f;

    /*      Cherubs     */
    public GameObject hornCherubPrefab;
    private GameObject hornCherubSlot;
    public GameObject bowCherubPrefab;
    /// <summary>
    /// Bow cherubs spawn at this offset; horn cherubs spawn at satelliteOffset instead.
    /// </summary>
    public float hornCherubOffset = 3f;                 // Shared; uses Horn Cherub's offset
    public float bowCherubOffset = 3f;
    /// <summary>
    /// Four bow cherub slots; slot i spawns 5*(i+1) units above the player, so the cherubs form a
    /// diagonal line.
    /// </summary>
    private GameObject[] bowCherubSlots = new GameObject[4];

    /*      Drone    */
    public GameObject dronePrefab;
    public bool droneSpawned = false;

    /*      Space Invader    */
    public GameObject spaceInvader;
    public float spaceInvaderSpawnWait = 3f;
    private float spaceInvaderWaitTime = 0f;
    private float timeToWait = 2f;

    // Main Camera
    private Camera gameCamera;


    // Game control
    public bool gameOver = false;
    private bool despawned = false;
    private float waitTime = 0f;

    // Game loop
    public GameObject vortex;
    /// <summary>
    /// Static so it survives scene loads; when true, level 1 starts the player at a vortex instead
    /// of in the cannon and keeps the carried scores.
    /// </summary>
    public static bool gameLoop;

    // Score
    public static int heightScore;
    public static int bonusScore;

    // Game Start
    public bool gameStart = false;
    private Transform playerSkel;
    private bool gamePausable = true;



    private void Awake() {

        // Check game mode
        if (tutorial) {
            Physics.gravity = new Vector3(0, -2f, 0); // reduce gravity to make it easier to reach higher with less intoxication
        }
        else {
            Physics.gravity = new Vector3(0, -9f, 0);
        }


        // Get Camera Bounds
        gameCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        Bounds result = gameCamera.OrthographicBounds();
        boundsLeft = result.min.x;
        boundsRight = result.max.x;



        if (!tutorial) {

            // Ad System!!!
            // Check if ads were NOT previously disabled
            if (!PlayerPrefs.HasKey("AdsDisabled") || PlayerPrefs.GetInt("AdsDisabled") != 1) {
                // Check what the user's last play time was (Is ad offering applicable?)
                bool playAd = false;
                // First run only records a start time; no ad can play until a later launch finds
                // both GameStart and GameLast.
                if (!PlayerPrefs.HasKey("GameStart")) {
                    PlayerPrefs.SetString("GameStart", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    PlayerPrefs.Save();
                    Debug.Log("No game start, setting to current");
                }
                else {
                    if (PlayerPrefs.HasKey("GameLast")) {


                        string start = PlayerPrefs.GetString("GameStart");
                        Debug.Log("Game Start Timestamp: " + start);
                        string last = PlayerPrefs.GetString("GameLast");
                        Debug.Log("Last Game Ended: " + last);

                        // Both stamps are written and parsed in the invariant culture, so they read
                        // the same whatever the device's culture.
                        TimeSpan diff = DateTime.Parse(last, CultureInfo.InvariantCulture) - DateTime.Parse(start, CultureInfo.InvariantCulture);
                        int minutes = (int)diff.TotalMinutes;

                        Debug.Log("Time Played: " + minutes + " minutes");


                        // Over an hour between start and last end restarts the window with no ad;
                        // 5 to 60 minutes plays one. For example, 12 minutes plays an ad and 90
                        // minutes only resets GameStart.
                        if (minutes > 60) {
                            PlayerPrefs.SetString("GameStart", DateTime.Now.ToString(CultureInfo.InvariantCulture));
                        }
                        else if (minutes >= 5) {
                            playAd = true;

                        }

                    }
                }

                if (playAd && Advertisement.IsReady()) {
                    // load until result from player
                    gamePausable = false;
                    Debug.Log("Attempting to play");

                    // Show Ad; ready for ads to be gathered
                    ShowOptions options = new ShowOptions();
                    options.resultCallback = VideoWatched;

                    Advertisement.Show(options); // close when user chooses to close ad, or completes.

                }

                else {
                    Debug.Log("ad not ready to show or not called to show");
                    gamePausable = true; // meaning not playing the ad at this moment
                }

            }

        }

        // Check game mode for upper levels (Spawn skeleton)
        if (gameLevel != 0) {


            // Get Character Prefab
            GameObject playerPrefab;
            Characters chars = FindObjectOfType<Characters>();
            int playerIndex = chars.GetSavedCharacter();
            playerPrefab = chars.characterObjects[playerIndex];

            // freshStart zeroes the scores at the start of every level, and a level 1 start that
            // is not from the vortex zeroes them again below.
            if (freshStart) {
                freshStart = false;
                heightScore = 0;
                bonusScore = 0;
            }


            // Level 1
            if (gameLevel == 1) {

                // Set position depending on player chosen
                Vector3 pos = new Vector3(0, -.5f, 2); // reset the skeleton position of the player during the level
                Vector3 rot = new Vector3(0, 270, -107);

                // Baby Cow and Gold Goose models need their own pose and offset inside the cannon.
                if (FindObjectOfType<Characters>().GetSavedCharacter() == Characters.BabyCow) {
                    rot = new Vector3(180f, -90f, -90f);
                    pos = new Vector3(0f, .5f, -0f);
                } else if (FindObjectOfType<Characters>().GetSavedCharacter() == Characters.GoldGoose)
                {
                    rot = new Vector3(0, 270, -90f);
                    pos = new Vector3(0f, 0f, 3.55f);
                }


                GameObject playerObject = (GameObject)Instantiate(playerPrefab, new Vector3(0, 0, 0), Quaternion.identity, GameObject.Find("CannonLauncher").transform); // start inside the cannon launcher

                playerObject.transform.localRotation = Quaternion.Euler(rot);
                playerObject.transform.localPosition = pos;
                // This value is not used after this line.
                pos = playerObject.transform.position;

                // Keeps the cannon's world x and y but flattens z to 0, the plane every spawner
                // uses.
                playerObject.transform.position = new Vector3(playerObject.transform.position.x, playerObject.transform.position.y, 0f);

                playerObject.name = "Player";

                // Check game mode
                if (gameLoop) {
                    Instantiate(vortex, playerObject.transform.position + new Vector3(0, 0, -1), Quaternion.identity); // appear in center of vortex

                    // Leaving the vortex, the player is unparented before the cannon is destroyed
                    // so the player is not destroyed along with it.
                    playerObject.transform.parent = null;
                    Destroy(GameObject.Find("cannon"));

                } else {
                    // Reset score on game start
                    heightScore = 0;
                    bonusScore = 0;

                }

            }


            // Level 2
            if (gameLevel == 2) {
             // move the spawn point down a bit
            Vector3 pos = new Vector3(0, -1f, 0);


            GameObject playerObject = (GameObject)Instantiate(playerPrefab, pos, Quaternion.identity, GameObject.Find("PlayerHolder").transform);
            playerObject.name = "Player";


            // Unlock Spacey
            FindObjectOfType<Characters>().SetPlayerUnlocked(Characters.Spacey, false); // remember saved status of unlock

                // Set game level to 1 upon death from level 2
                if (PlayerPrefs.HasKey("MaxLevel")) {
                    // MaxLevel only goes up: reaching level 2 records 1, and a saved value of 2 is
                    // kept.
                    if (PlayerPrefs.GetInt("MaxLevel") < 1) {
                        PlayerPrefs.SetInt("MaxLevel", 1);
                    }
                }
                else {
                    PlayerPrefs.SetInt("MaxLevel", 1);
                }
                PlayerPrefs.Save();
            }


            // Level 3
            if (gameLevel == 3) {
                // move the spawn point up a bit
            Vector3 pos = new Vector3(0, 1f, 0);


                GameObject playerObject = (GameObject)Instantiate(playerPrefab, pos, Quaternion.identity, GameObject.Find("PlayerHolder").transform);
                playerObject.name = "Player";



                // Set game level to 2 upon death from level 3
                if (PlayerPrefs.HasKey("MaxLevel"))
                {
                    // Reaching level 3 records 2, unless a higher value is already saved.
                    if (PlayerPrefs.GetInt("MaxLevel") < 2)
                    {
                        PlayerPrefs.SetInt("MaxLevel", 2);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("MaxLevel", 2);
                }
                PlayerPrefs.Save();
            }


        }

    }


    void Start() {
        playerSkel = GameObject.Find("Skeleton").transform; // set to track height by player's skeleton


        Bubble.reactToPlayer = true; // get background bubbles ready to react when coming into view
    }

    #region Ad System
    
    /// <summary>
    /// Any ad result re-enables pausing; only a finished ad restarts the play-time window, so a
    /// skipped ad is offered again on the next launch.
    /// </summary>
    private void VideoWatched(ShowResult result) {

        if (result == ShowResult.Finished) {
            // Player has finished ad fully
            Debug.Log("Ad is showing");

            // Restart Timer
            PlayerPrefs.SetString("GameStart", DateTime.Now.ToString(CultureInfo.InvariantCulture));
        }

        gamePausable = true;

    }

    #endregion

    private void FixedUpdate()
    {


        // ENDLESS LOOP
        if (!gameOver && !tutorial)
        {

            // *** LEVEL CONTROLLER: CHECK GAME LEVEL ***
            if (gameLevel == 1) {
                // Level 1 Controller - Spawn bees, geese!
                if (level == 1) {


                    // Level 1 Enemy Control: Check and adjust number of bees

                    BeeController[] bees = FindObjectsOfType<BeeController>();
                    // Only spawns the shortfall, so bees destroyed offscreen are replaced the next
                    // step. For example, 26 live bees spawn 4 new ones.
                    int newBees = maxBees - bees.Length;
                    if (newBees > 0) {
                        for (int i = 0; i < newBees; i++) {
                            float bX;
                            if (UnityEngine.Random.Range(0, 2) == 0) {
                                bX = boundsLeft - beeOffset;
                            }
                            else {
                                bX = boundsRight + beeOffset;
                            }
                            float bY = UnityEngine.Random.Range(10f, 600f);

                            Vector3 pos = new Vector3(bX, bY, 0);
                            Instantiate(beePrefab, pos, Quaternion.identity, GameObject.Find("Bees").transform);

                        }
                    }


                    // Check for Goose
                    if (!FindObjectOfType<GooseController>()) {
                        // estimate height from the player
                        float gY = playerSkel.position.y + UnityEngine.Random.Range(5f, 25f);
                        // Geese appear 5 to 25 units above the player, kept within 5 to 650.
                        gY = Mathf.Clamp(gY, 5f, 650f);
                        // determine direction of spawn
                        float gRot = 0f;
                        float gX;
                        if (UnityEngine.Random.Range(0, 2) > 0) {
                            gRot = 180f;
                            gX = boundsLeft - gooseOffset;
                        }
                        else {
                            gX = boundsRight + gooseOffset;
                        }

                        Vector3 pos = new Vector3(gX, gY, 0);
                        Instantiate(goosePrefab, pos, Quaternion.Euler(0, gRot, 0), GameObject.Find("Geese").transform);

                    }



                    // The flag is never cleared here, so a level 1 scene gets at most one drone,
                    // 20 to 50 seconds in.
                    if (!droneSpawned) {
                        // Spawn Drone - Not too frequently, but enough to save player from a dangerous fall
                        float time = UnityEngine.Random.Range(20f, 50f);
                        droneSpawned = true;
                        Invoke("SpawnDrone", time);
                    }

                }



            } else 
            // Level 2 Spawner and Control
            if (gameLevel == 2) {
                Vector3 cameraPos = gameCamera.transform.position;
                // Satellites fly only while the camera is at or below 155, and invaders only above
                // 250; the band between spawns nothing.
                if (cameraPos.y <= 155) {

                    // Check for Satellite
                    if (!FindObjectOfType<SatelliteController>()) {
                        // estimate height from the player
                        float sY = playerSkel.position.y + UnityEngine.Random.Range(5f, 15f);
                        sY = Mathf.Clamp(sY, 50f, 155f);
                        // determine direction of spawn
                        float sRot = 0f;
                        float sX;
                        if (UnityEngine.Random.Range(0, 2) > 0) {
                            sRot = 180f;
                            sX = boundsLeft - satelliteOffset;
                        }
                        else {
                            sX = boundsRight + satelliteOffset;
                        }

                        // what type of satellite to choose from
                        GameObject satelliteObject;
                        // Each prefab and direction has its own Euler angles so the model faces
                        // outward when flying either way.
                        Vector3 xyz; // rotation outward, left/right randomized.  important since now the outward rotation is unknown
                        if (UnityEngine.Random.Range(0, 2) > 0) {
                            satelliteObject = satellite1Prefab;
                            // Check how much to offset outwards from level start for combining different scenes
                            if (sRot == 180f) {
                                xyz = new Vector3(-140f, 22.31f, -38f);
                            }
                            else {
                                xyz = new Vector3(-131f, 10, 7);
                            }
                        }
                        else {
                            satelliteObject = satellite2Prefab;
                            if (sRot == 180f) {
                                xyz = new Vector3(-27f, 166, -12f);
                            }
                            else {
                                xyz = new Vector3(-29f, 206f, 6f);
                            }
                        }

                        Vector3 pos = new Vector3(sX, sY, 0);

                        GameObject satObject = (GameObject)Instantiate(satelliteObject, pos, Quaternion.Euler(xyz), GameObject.Find("Satellites").transform);
                        if (sRot == 180f) {
                            // go towards the right
                            satObject.GetComponent<SatelliteController>().goRight = true;
                        }

                    }
                }
                // Check if camera entered uranus and spawn space invaders as level's new enemy 
                else if (cameraPos.y > 250) {
                    // This timer only advances while the camera is above 250, so invaders arrive
                    // spawnSpaceInvaderWait seconds after entering that zone.
                    spaceInvaderWaitTime += Time.deltaTime;

                    // Space invader mode!
                    if (cameraPos.y < (496.5 - 10)) {
                        // Below 486.5 a pair spawns 8 units above the camera, one on each side,
                        // every spaceInvaderSpawnWait seconds.
                        if (spaceInvaderWaitTime > spaceInvaderSpawnWait) { 
                            // dont spawn the bosses as can confuse and collide with minions
                            spaceInvaderWaitTime = 0; // restart timer
                            float sY = Mathf.Clamp(cameraPos.y + 8f, 0f, (496f));                  // spawns ahead of player; decrement if want to make easier / same level as player 

                            Vector3 pos = new Vector3(boundsRight + 2, sY, 0);
                            Instantiate(spaceInvader, pos, Quaternion.Euler(0f, 270, 6f), GameObject.Find("SpaceInvaders").transform);

                            pos = new Vector3(boundsLeft - 2, sY, 0);
                            Instantiate(spaceInvader, pos, Quaternion.Euler(0f, 270, 6f), GameObject.Find("SpaceInvaders").transform);
                        }
                   } 
                    else if (cameraPos.y >= (496.5) && FindObjectOfType<RocketController>().bossAlive) {
                        // second timer to slow down spawning bosses to allow to space out ship in the vertical range
                        if (spaceInvaderWaitTime > spaceInvaderSpawnWait * 4f) {
                            // boss mode
                            float sY = UnityEngine.Random.Range(497f, 499f);

                            float leftRight = 1f;
                            if (UnityEngine.Random.Range(0, 2) > 0) {                   // 50% chance to spawn left instead of simply right
                                leftRight = -1;
                            }

                            // Mirrors the right spawn x to the left by negation, which assumes the
                            // play area is centred on x = 0.
                            float sX = (boundsRight + 2) * leftRight;

                            Vector3 pos = new Vector3(sX, sY, 0);
                            
                            // Make sure bosses don't collide if in same spawn line
                            if (FindObjectsOfType<SpaceInvader>().Length > 0) {
                                // Once there are five or more invaders, nothing more spawns until
                                // some are gone.
                                if (FindObjectsOfType<SpaceInvader>().Length < 5) {
                                    bool clear = true;
                                    // Check if any other invaders are in the way (may need to reposition
                                    foreach (SpaceInvader invader in FindObjectsOfType<SpaceInvader>()) {
                                        Vector3 other = invader.transform.position;

                                        // See if the same posiiton, and potentially worth re-checking position difference
                                        if ((leftRight > 0f && other.x > 0f) || (leftRight < 0f && other.x < 0f)) {
                                            // Is in same direction side, check position and get range
                                            float top = other.y + 1.5f;
                                            float bottom = other.y - 1.5f;
                                            // A same-side invader within 1.5 units vertically
                                            // blocks the spawn line.
                                            if (!(pos.y > top || pos.y < bottom)) {
                                                clear = false;
                                            }
                                        }
                                    }
                                    if (clear) {
                                        // Clear range
                                        Instantiate(spaceInvader, pos, Quaternion.Euler(0f, 270f, 6f), GameObject.Find("SpaceInvaders").transform);
                                        spaceInvaderWaitTime = 0; // restart timer
                                    }
                                }

                            }
                            else {
                                // no invaders, just spawn in
                                Instantiate(spaceInvader, pos, Quaternion.Euler(0f, 270f, 6f), GameObject.Find("SpaceInvaders").transform);
                                spaceInvaderWaitTime = 0; // restart timer
                            }

                        }
                    }


                }


            }
            else if (gameLevel == 3)
            {
                // Level 3 - Spawn cherubs!

                float pHeight = playerSkel.position.y;          // For convenience since skeleton track is used often

                // Cherubs stop spawning once the player is above 615.
                if (pHeight < 570 + 45)
                {
                    // Horned Cherub Code - slower rate due to host slot method
                    if (!hornCherubSlot) {
                        // estimate height from the player
                        float hY = pHeight + UnityEngine.Random.Range(5f, 15f);
                        hY = Mathf.Clamp(hY, 25f, 750.0f);
                        // determine direction of spawn
                        float hX;
                        if (UnityEngine.Random.Range(0, 2) > 0) {
                            hX = boundsLeft - satelliteOffset;
                        }
                        else {
                            hX = boundsRight + satelliteOffset;
                        }

                        
                        Vector3 pos = new Vector3(hX, hY, 0);


                        
                        hornCherubSlot = Instantiate(hornCherubPrefab, pos, Quaternion.Euler(0, 180f, 0), GameObject.Find("Cherub").transform);


                    } else {
                        // Free slot if the player passed it by
                        HornCherub hornCherub = hornCherubSlot.GetComponent<HornCherub>();
                        if (hornCherub.isAlive) {
                            
                            // A live horn cherub more than 20 units below the player is removed
                            // without score so its slot can refill.
                            if (pHeight > (hornCherubSlot.transform.position.y + 20)) {
                                hornCherub.KillSelf(hornCherubSlot.transform, false); // doesn't add score
                            }
                        }

                    }


                    // Bow Cherub Code
                    // Double check if bow cherubs are dead
                    if (pHeight > 10f) {
                        for (int i = 0; i < 4; i++) {
                            if (!bowCherubSlots[i]) {
                                // estimate height from the player only in relation to others
                                float bY = pHeight + (5 * (i+1));       // multiply by position relative to player so that it creates a diagonal line of positions
                                bool okayToSpawn = true;
                                for (int j = 0; j < 4; j++) {
                                    if (bowCherubSlots[j]) {
                                        float cDistance = bowCherubSlots[j].transform.position.y - bY;

                                        // Get positional range of 5f
                                        if ((cDistance > 0 && cDistance < 5f) || (cDistance < 0f && cDistance > -5f)) {
                                            okayToSpawn = false;
                                        }
                                    }
                                }

                                // Above level ceiling; don't spawn
                                if (bY > 600f) {
                                    okayToSpawn = false;
                                }

                                
                                if (okayToSpawn) {
                                    // determine direction of spawn
                                    float bX;
                                    if (UnityEngine.Random.Range(0, 2) > 0) {
                                        bX = boundsLeft - hornCherubOffset;
                                    }
                                    else {
                                        bX = boundsRight + hornCherubOffset;
                                    }


                                    Vector3 pos = new Vector3(bX, bY, 0);

                                    bowCherubSlots[i] = Instantiate(bowCherubPrefab, pos, Quaternion.identity, GameObject.Find("Cherub").transform);

                                }
                            } else {
                                // Free slot if the player passed it by
                                BowCherub bowCherub = bowCherubSlots[i].GetComponent<BowCherub>();
                                if (bowCherub.isAlive) {

                                    if (pHeight > (bowCherub.transform.position.y + 20)) {
                                        bowCherub.KillSelf(bowCherub.transform, false); // doesn't add score
                                    }
                                }
                            }
                        }
                    }
            }




        }
        }
    }




    #region Scene Control
    public void SpawnDrone() {
        float sY = GameObject.Find("Skeleton").transform.position.y;
        // The drone appears 50 units below the player above height 400, otherwise 50 units above.
        if (sY > 400f) {
            sY = sY - 50; // go down below
        } else {
            sY = sY + 50;        // go up above
        }
        

        Vector3 pos = new Vector3(0, sY, 0);
        Instantiate(dronePrefab, pos, Quaternion.identity, GameObject.Find("Drone").transform);
    }

    #endregion


    #region Game State
    // Pausing the game is triggered when the user exits the app
    private void OnApplicationPause(bool pauseStatus) {
        // Pauses only during a run that has started and is not over, and never while an ad is
        // showing.
        if (pauseStatus && !gameOver && gameStart && gamePausable) {
            PauseGame();          
        }
    }

    public void PauseGame() {
        Time.timeScale = 0f;


        // launch popup
        MNPopup popup = new MNPopup("PAUSED", string.Empty);

        // Both the button and dismissing the popup restore the time scale, so the game cannot stay
        // frozen.
        popup.AddAction("RESUME", () => {
            Resume();
        });

        popup.AddDismissListener(() => {
            Resume();
        });

        popup.Show();
    }

    private void Resume() {
        Time.timeScale = 1f;
    }
    #endregion
}
