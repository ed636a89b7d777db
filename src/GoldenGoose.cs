using UnityEngine;

public class GoldenGoose : MonoBehaviour
{

    public GameObject egg;
    private GameSystem sys;
    private bool gravity = true;

    /// <summary>
    /// Starting at -10 against a 10 second wait means no egg can drop in the first 20 seconds.
    /// </summary>
    private float waitTime = -10f;
    private float timeWait = 10f;

    public AudioSource myAudio;
    public AudioClip myClip;

    // Use this for initialization
    void Start()
    {
        // On level 2 the egg has no gravity, so it stays where it is laid.
        if (GameSystem.gameLevel == 2) { // Not skeleton dependent due to player being position 0
            gravity = false; // just reposition over top of the player
        }

        sys = FindObjectOfType<GameSystem>();
    }

    // Update is called once per frame
    void Update()
    {

        if (sys && !sys.gameOver)
        {
            waitTime += Time.deltaTime;

            if (waitTime > timeWait)
            {
                // After the wait, each frame has a 1 in 1500 chance, so the drop rate depends on
                // frame rate.
                int goldenEgg = Random.Range(0, 1500);
                if (goldenEgg == 999)
                {

                    GameObject egg2 = (GameObject)Instantiate(egg, transform.position, Quaternion.identity, GameObject.Find("Enemies").transform);

                    egg2.GetComponent<Rigidbody>().useGravity = gravity;

                    myAudio.clip = myClip;
                    myAudio.Play();

                    FindObjectOfType<PlayerController>().bonusScore += 50; // bonus points for getting away
                    // The egg resets the wait, so eggs come at least 10 seconds apart.
                    waitTime = 0f;


                }
            }
        }
    }

    
}
