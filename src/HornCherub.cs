/*
 * Flying enemy that steers toward a point three units above the skeleton and turns to face its
 * horizontal direction. While above the skeleton it blows its horn, at most once every hornWait
 * seconds. Touching the player kills it: it falls with physics, throws off its horn, disables its
 * colliders and blasts the skeleton's rigidbodies. Once dead, it and its horn are destroyed when
 * it is more than 25 units below the skeleton and no horn effect is active.
 */
using UnityEngine;

public class HornCherub : MonoBehaviour
{

    GameObject player;
    public bool isAlive;

    private float speed = 1f;
    private float hornTime;
    public float hornWait = 3;
    public GameObject[] particles;
    Animator anim;

    bool collided = false;
    AudioSource audioSource;
    public AudioClip[] dieSound;
    public AudioClip[] shootSound;

    public GameObject horn;
    public GameObject[] hair;

    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        player = GameObject.Find("Skeleton");
        isAlive = true;
        anim = GetComponent<Animator>();
        // Integer Random.Range(0, 2) returns 0 or 1, so each hair variant is kept with even
        // chance.
        if(Random.Range(0, 2) > 0)
        {
            Destroy(hair[0]);
        }
        else
        {
            Destroy(hair[1]);
        }
    }

    void Update()
    {
        hornTime += Time.deltaTime;
        //Going to player
        Vector3 playerPosition = player.transform.position;

        if (isAlive)
        {
            //position
            float directionY = -1;
            float directionX = -1;
            // Positions are rounded to whole units, so an axis stops near the target. For example,
            // a skeleton at y 10.2 targets 13, and a cherub at 12.6 also rounds to 13, so
            // directionY is 0.
            if (Mathf.RoundToInt(playerPosition.y + 3) > Mathf.RoundToInt(transform.position.y))
            {
                directionY = 1;
            }
            else if (Mathf.RoundToInt(playerPosition.y + 3) == Mathf.RoundToInt(transform.position.y))
            {
                directionY = 0;
            }
            if (Mathf.RoundToInt(playerPosition.x) > Mathf.RoundToInt(transform.position.x))
            {
                directionX = 1;
            }
            else if (Mathf.RoundToInt(playerPosition.x) == Mathf.RoundToInt(transform.position.x))
            {
                directionX = 0;
            }
            // Each axis moves at speed units per second, so diagonal travel is about 1.41 times
            // faster.
            float posX = transform.position.x + Time.deltaTime * speed * directionX;
            float posY = transform.position.y + Time.deltaTime * speed * directionY;
            // Y is kept between 1 and 600, and Z is forced to 0.
            posY = Mathf.Clamp(posY, 1, 600);
            Vector3 newPosition = new Vector3(posX, posY, 0);
            transform.position = newPosition;
            //rotation
            Vector3 euler = transform.rotation.eulerAngles;
            // Each frame adds one degree of yaw toward the facing side. Turning stops past 220
            // degrees when moving left or below 140 when moving right, and there is no turn when
            // directionX is 0.
            if ((euler.y > 220f && directionX < 0) || (euler.y < 140f && directionX > 0))
            {
            }
            else
            {
                Vector3 rotate = new Vector3(0, -directionX, 0);
                transform.rotation = Quaternion.Euler(euler + rotate);
            }
            if (Mathf.RoundToInt(playerPosition.y) < Mathf.RoundToInt(transform.position.y))
            {
                BlowHorn();
            }
        }
        //se cade lumea, distroy him
        else if (transform.position.y < playerPosition.y - 25 && !HornCherbProjectile.effectStatus)
        {
            Destroy(horn);
            Destroy(gameObject);
        }
    }

    void BlowHorn()
    {
        // hornTime counts every frame whether alive or not, and resets only when the horn sounds.
        if (hornTime > hornWait)
        {
            hornTime = 0;
            int rand = Random.Range(0, shootSound.Length);
            audioSource.PlayOneShot(shootSound[rand]);
            anim.SetBool("blow", true);
            Invoke("TurnOffAnim", 1f);
            foreach (GameObject particle in particles)
            {
                particle.GetComponent<ParticleSystem>().Play();
            }
        }
    }

    void TurnOffAnim()
    {
        anim.SetBool("blow", false);
    }

    void OnCollisionEnter(Collision collision)
    {
        // collided blocks a second kill from later collisions.
        if (!collided && collision.gameObject.tag == "Player")
        {
            KillSelf(collision.transform);
        }
    }

    public void KillSelf(Transform pos, bool killed = true)
    {
        collided = true;
        isAlive = false;
        // Passing false skips the 5 point bonus but runs the rest of the death sequence.
        if (killed)
        {
            FindObjectOfType<PlayerController>().bonusScore += 5;
        }
        int rand = Random.Range(0, dieSound.Length);
        audioSource.Stop();
        audioSource.PlayOneShot(dieSound[rand]);
        foreach (GameObject particle in particles)
        {
            particle.GetComponent<ParticleSystem>().Stop();
        }
        anim.SetBool("blow", false);
        anim.SetBool("isDead", true);
        Rigidbody rigid;
        rigid = GetComponent<Rigidbody>();
        rigid.useGravity = true;
        rigid.isKinematic = false;
        
        // VelocityChange ignores mass: the body is pushed away from pos with strength 5 within
        // radius 5.
        rigid.AddExplosionForce(5, pos.position, 5, 0, ForceMode.VelocityChange);
        // The horn is detached and given physics so it falls on its own, away from the body.
        horn.transform.parent = null;
        rigid = horn.GetComponent<Rigidbody>();
        rigid.isKinematic = false;
        rigid.useGravity = true;
        horn.GetComponent<Collider>().enabled = true;
        rigid.AddExplosionForce(5, pos.position, 5, 0, ForceMode.VelocityChange);
        Collider[] colliders = GetComponents<Collider>();
        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }
        Transform skeleton = GameObject.Find("Skeleton").transform;
        explodeObjects(skeleton);
    }

    /// <summary>
    /// Recursively applies a strength-10, radius-5 explosion from the cherub's position to every
    /// rigidbody in the hierarchy.
    /// </summary>
    void explodeObjects(Transform ob)
    {
        Rigidbody rigid;
        if (rigid = ob.GetComponent<Rigidbody>())
        {
            rigid.AddExplosionForce(10, transform.position, 5, 0, ForceMode.VelocityChange);
        }
        foreach (Transform t in ob)
        {
            explodeObjects(t);
        }
    }
}
