/*
 * Moves a goose sideways until it leaves the play area. On its first hit by the player or a tough
 * enemy, it becomes a falling, scoring corpse that blasts the player's skeleton apart. Its
 * direction comes from the spawn rotation that GameSystem sets. The despawn limits reuse
 * GameSystem's bounds widened by gooseOffset, so the goose is destroyed only once it is off
 * screen.
 */
using UnityEngine;

public class GooseController : MonoBehaviour
{

    private bool goRight;
    private float speed = 2.5f;

    private bool collided = false;
    private float boundsLeft;
    private float boundsRight;

    private bool isAlive = true;

    public bool playHonk;
    private AudioSource audioSource;
    public AudioClip dieSound;

    // Use this for initialization
    void Start()
    {
        // Determine rotation relative to spawn to check direction (sprite was frontal facing originally, 0 degrees in inspector is and should always be facing the left, randomized should set to 180 if spawning right)
        if (transform.rotation.y == 0f)
        {
            // rotation.y is the quaternion component, not Euler degrees. A 0° spawn gives 0
            // (heading left), while GameSystem's 180° yaw gives 1, so any nonzero value means
            // heading right.
            goRight = false;
        }
        else { goRight = true; }


        // Destroy if goes too far offscreen
        GameSystem gameController = FindObjectOfType<GameSystem>();
        boundsLeft = gameController.boundsLeft - gameController.gooseOffset;
        boundsRight = gameController.boundsRight + gameController.gooseOffset;

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {  
        if (isAlive)
        {
          
            float newX;
            float curX = transform.position.x;


            if (playHonk) {
                audioSource.Play();
                playHonk = false;
            }

            if (goRight)
            {
                if (curX > boundsRight)
                {
                    // Destroy takes effect after this frame, so the move below still runs once
                    // more.
                    Destroy(gameObject);
                }

                // At a speed of 2.5 and 60 fps, the goose moves about 0.042 units per frame.
                newX = curX + (speed * Time.deltaTime);
            }
            else
            {
                if (curX < boundsLeft)
                {
                    Destroy(gameObject);
                }

                newX = curX - (speed * Time.deltaTime);
            }

            transform.position = new Vector3(newX, transform.position.y, transform.position.z);
        }
        else
        {
            // falling down towards the ground

            float curX = transform.position.x;
            float curY = transform.position.y;

            // A dead goose has no colliders and falls under gravity, so it is removed once it
            // drops below y 0 or drifts past either bound.
            if (curX > boundsRight || curX < boundsLeft || curY < 0) {
                Destroy(gameObject);
            }



        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!collided)
        {
            if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "EnemiesTough")
            {
                // Setting collided first stops a second contact from scoring or replaying the
                // death.
                collided = true;
                FindObjectOfType<PlayerController>().bonusScore += 5; // consistent bee points

                isAlive = false;
                FindObjectOfType<SFXGlobal>().PlayImpact();
                audioSource.PlayOneShot(dieSound);
                GetComponent<Animator>().SetBool("isDead", true);
                GetComponent<Rigidbody>().useGravity = true;

                // Turning off every collider lets the corpse fall through the player and the
                // scenery.
                Collider[] cols = GetComponents<Collider>();
                foreach (Collider col in cols)
                {
                    col.enabled = false;
                }

                Transform skel = GameObject.Find("Skeleton").transform;

                explodeObjects(skel);



            }
        }
    }


    void explodeObjects(Transform ob)
    {
        Rigidbody rb;
        if (rb = ob.GetComponent<Rigidbody>()) // assigns and checks if component exists
        {
            // This uses a force of 10 and a radius of 5, measured from the goose. Bodies more than
            // 5 units away are not pushed, and VelocityChange ignores their mass.
            rb.AddExplosionForce(10f, transform.position, 5f, 0f, ForceMode.VelocityChange);
        }

        foreach (Transform child in ob)
        {
            // The recursion reaches every nested bone of the skeleton, not just its top-level
            // children.
            explodeObjects(child);
        }
    }
}
