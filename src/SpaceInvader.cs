/*
 * An enemy slides sideways from its spawn side until it is one unit inside the GameSystem bounds.
 * While a RocketController exists, it fires an energy ball every two seconds, parented to its
 * first child, and the shooting animation flag is raised 1.8 s later for 0.1 s. It sometimes plays
 * a random sound and is removed near the Bottom object.
 */
using UnityEngine;

public class SpaceInvader : MonoBehaviour
{
    public GameObject energyBall;
    private Animator anim;
    float timePassed = 0f, timeWait = 2f;
    float soundPassed = 0f, soundWait = 0.5f;
    bool flyIn = true;
    public GameObject blowUp;
    /// <summary>
    /// -1 moves left; Start sets 1 (rightward) for enemies spawned left of x = 0.
    /// </summary>
    int flyDir = -1;
    float moveSpeed = 2f;

    bool dead = false;

    public AudioSource myAudio;
    public AudioClip[] mySounds;


    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        if (transform.position.x < 0)
        {

            flyDir = 1;
        }
    }

    void Shoot()
    {
        anim.SetBool("shooting", true);
        Invoke("Reset", .1f);
    }

    void Reset()
    {
        anim.SetBool("shooting", false);
    }

    // Update is called once per frame
    void Update()
    {
        // Removed once its y is less than 3 above Bottom's, e.g. y 2.5 with Bottom at 0.
        if (transform.position.y - 3 < GameObject.Find("Bottom").transform.position.y)
        {
            Destroy(gameObject);
        }

        if (flyIn)
        {
            Vector3 temp = new Vector3(moveSpeed * Time.deltaTime * flyDir, 0, 0);
            transform.position += temp;

            if (flyDir == 1)
            {
                // Entering from the left stops one unit past boundsLeft; from the right, one unit
                // inside boundsRight.
                if (transform.position.x > FindObjectOfType<GameSystem>().boundsLeft + 1f)
                {
                    flyIn = false;
                }
            }
            else if (transform.position.x < FindObjectOfType<GameSystem>().boundsRight - 1f)
            {
                flyIn = false;
            }
        }

        timePassed += Time.deltaTime;
        if (timePassed > timeWait && FindObjectOfType<RocketController>())
        {
            timePassed = 0;


            GameObject newTemp =
                Instantiate(energyBall, transform.position - new Vector3(0,0.14f,.1f), Quaternion.identity,
                            transform.GetChild(0).transform);

            Invoke("Shoot", 1.8f);
        }

        soundPassed += Time.deltaTime;
        if (soundPassed > soundWait)
        {
            // After the half-second wait each frame has a 1-in-500 chance; once a sound plays, the
            // wait becomes 5 seconds.
            if (Random.Range(0, 500) == 99)
            {
                soundWait = 5;
                soundPassed = 0;


                int howMany = Random.Range(0, mySounds.Length);

                myAudio.PlayOneShot(mySounds[howMany]);
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // The flag stops a second contact in the same frame from scoring twice, since Destroy
        // takes effect at frame end.
        if (!dead)
        {
            if (collision.gameObject.tag != "Enemies" && collision.gameObject.tag != "Bubble")
            {
                dead = true;
                Instantiate(blowUp, transform.position, Quaternion.identity);
                FindObjectOfType<PlayerController>().bonusScore += 25;
                Destroy(gameObject);
            }
        }
    }
}
