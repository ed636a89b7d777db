/*
 * Drives a cherub archer through fly-in, aim, shoot and fly-out phases, moving it sideways from
 * whichever screen side it spawned on. Update branches on flyIn, ready, shot and flyAway.
 * Finishing flyIn sets ready, and Update calls Shoot once the timing fits the player's fall. Shoot
 * schedules Reset and MoveOut, and MoveOut turns flyDir round and sets flyAway. A player collision
 * is either passed to the child Arrow's Hit or calls KillSelf, which drops the cherub under
 * physics and pushes the player's skeleton away.
 */
using UnityEngine;

public class BowCherub : MonoBehaviour
{

    private Animator anim;
    public GameObject arrow;
    private Arrow a;
    private GameObject playerSkel;
    private Rigidbody playerRig;
    private bool ready;
    private bool flyAway = false;
    private bool flyIn = true;
    private float moveSpeed = 2.0f;
    private float flyDir = 1.0f;
    private bool shot = false;
    public GameObject[] hair;
    private GameSystem system;
    private bool collided = false;
    public bool isAlive = true;
    private AudioSource audio;
    public AudioClip[] dieSound;
    public AudioClip shootSound;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        a = arrow.GetComponent<Arrow>();
        playerSkel = GameObject.Find("Skeleton");
        playerRig = playerSkel.GetComponent<Rigidbody>();
        // A cherub spawned right of x = 0 flies in leftwards, so flyDir becomes -1 and the body
        // faces the other way.
        if (transform.position.x > 0.0f)
        {
            flyDir = -1.0f;
            transform.rotation = Quaternion.Euler(0, 337.5f, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 156.0f, 0);
        }

        // Integer Random.Range excludes its upper bound, so this gives 0 or 1. One of the two hair
        // objects survives, each half the time, so hair needs at least two entries.
        if (Random.Range(0, 2) > 0)
        {
            Destroy(hair[0]);
        }
        else
        {
            Destroy(hair[1]);
        }
        system = FindObjectOfType<GameSystem>();
        audio = GetComponent<AudioSource>();

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 playerPos = playerSkel.transform.position;

        if (isAlive)
        {
            if (ready)
            {
                if (!shot)
                {
                    Vector3 myPos = transform.position;

                    Vector3 relativePos = myPos - playerPos;

                    float velocity = playerRig.velocity.magnitude; //magnitude of player velocity
                    // This is the ratio of vertical gap to player speed. For example, a cherub 1
                    // unit above a player moving at 10 gives 0.1, which is inside the window
                    // below. A zero speed gives infinity or NaN, which fails every comparison, so
                    // no shot is fired.
                    float velRatio = relativePos.y / velocity; //percentage of time arrow takes to reach player

                    if (!shot)
                    {
                        if (velRatio > 0 && velRatio <= 0.2f || velRatio < 0 && velRatio >= -0.2f)
                        {
                            shot = true;
                            // The delay divides the horizontal offset by the full play width and
                            // then by 1000. For example, offset 4 with boundsRight 5 gives 4 / 10
                            // / 1000 = 0.0004 seconds. shot is set first, so this schedules Shoot
                            // once.
                            Invoke("Shoot", (relativePos.x / (system.boundsRight * 2.0f)) / 1000.0f);
                        }
                    }
                }
            }
            else
            {

                // Shoot clears ready, so after a shot control lands here. With flyIn already false
                // and flyAway still false, the cherub hovers until MoveOut sets flyAway.
                if (flyAway)
                {
                    Vector3 move = new Vector3((moveSpeed * Time.deltaTime) * flyDir, 0, 0);
                    transform.position += move;
                    if (flyDir == -1.0f)
                    {
                        if (transform.position.x < (system.boundsLeft - 0.5))
                        {
                            Destroy(gameObject);
                        }
                    }
                    else if (transform.position.x > (system.boundsRight + 0.5))
                    {
                        Destroy(gameObject);
                    }
                }
                else if (flyIn)
                {
                    Vector3 move = new Vector3((moveSpeed * Time.deltaTime) * flyDir, 0, 0);
                    transform.position += move;
                    // Entry ends half a unit inside the edge the cherub came from, which sets
                    // ready and starts the aiming checks.
                    if (flyDir == 1.0f)
                    {
                        if (transform.position.x > (system.boundsLeft + 0.5))
                        {
                            ready = true;
                            flyIn = false;
                        }
                    }
                    else if (transform.position.x < (system.boundsRight - 0.5))
                    {
                        ready = true;
                        flyIn = false;
                    }
                }
            }
        }
        else
        {
            // Dead cherubs fall under gravity and are destroyed once they are 25 units below the
            // player.
            if (transform.position.y < (playerPos.y - 25.0f))
            {
                Destroy(gameObject);
            }
        }
    }

    private void Reset()
    {
        anim.SetBool("shoot", false);
    }

    /// <summary>
    /// Runs two seconds after Shoot. An arrow still parented to the cherub never hit, so it is
    /// detached, the animator rebound and the arrow destroyed. The cherub then reverses flyDir and
    /// leaves by the side it entered.
    /// </summary>
    private void MoveOut()
    {
        if (arrow)
        {
            if (arrow.transform.parent == gameObject.transform)
            {
                arrow.transform.parent = null;
                anim.Rebind();
                Destroy(arrow);
            }
        }

        anim.SetBool("shot", true);
        flyDir = -flyDir;
        flyAway = true;
    }

    /// <summary>
    /// The shoot bool is cleared by Reset 0.1 seconds later. Arming the arrow lets Arrow.Hit act on
    /// its next player contact, and clearing ready stops the aiming checks in Update.
    /// </summary>
    void Shoot()
    {
        anim.SetBool("shoot", true);
        Invoke("Reset", 0.1f);
        a.collidable = true;
        ready = false;
        Invoke("MoveOut", 2.0f);
        audio.PlayOneShot(shootSound);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Each contact is checked. A contact on the collider named Arrow goes to Arrow.Hit, which
        // ignores repeats. Any other player contact kills the cherub, and collided stops later
        // contacts in the loop from killing it again.
        foreach (ContactPoint point in collision.contacts)
        {
            if (collision.gameObject.tag == "Player")
            {
                if (point.thisCollider.name == "Arrow")
                {
                    a.Hit(collision);

                }
                else if (!collided)
                {

                    Debug.Log("BowCherub's collider " + point.thisCollider.name + " collided with " + point.otherCollider.name);
                    KillSelf(collision.transform);
                }
            }
        }
    }

    /// <summary>
    /// Passing killed as false skips the 5-point bonus. An arrow still held is removed the same way
    /// as in MoveOut, and the cherub's own colliders are disabled after the death push.
    /// </summary>
    public void KillSelf(Transform pos, bool killed = true)
    {
        collided = true;
        if (arrow && arrow.transform.parent == gameObject.transform)
        {
            arrow.transform.parent = null;
            anim.Rebind();
            Destroy(arrow);
        }

        isAlive = false;
        if (killed)
        {
            FindObjectOfType<PlayerController>().bonusScore += 5;
        }
        // Integer Random.Range excludes the top, so every index it returns is valid; dieSound must
        // hold at least one clip.
        int soundToPlay = Random.Range(0, dieSound.Length);
        audio.PlayOneShot(dieSound[soundToPlay]);
        anim.SetBool("isDead", true);
        Rigidbody rig = GetComponent<Rigidbody>();
        rig.useGravity = true;
        rig.isKinematic = false;
        rig.AddExplosionForce(5.0f, pos.position, 5.0f, 0.0f, ForceMode.VelocityChange);
        Collider[] colliders = GetComponents<Collider>();
        foreach (Collider col in colliders)
        {
            col.enabled = false;
        }

        Transform playerSkel = GameObject.Find("Skeleton").transform;

        explodeObjects(playerSkel);
    }

    /// <summary>
    /// Walks the whole hierarchy under ob recursively, pushing every Rigidbody away from the
    /// cherub's position with force 10 and radius 5.
    /// </summary>
    void explodeObjects(Transform ob)
    {
        Rigidbody rig;
        if ((rig = ob.GetComponent<Rigidbody>()))
        {
            rig.AddExplosionForce(10.0f, transform.position, 5.0f, 0.0f, ForceMode.VelocityChange);
        }

        foreach (Transform child in ob)
        {
            explodeObjects(child);
        }
    }


}
