/*
 * Handles a cherub's arrow striking the player. On the first armed hit it blasts the player's
 * skeleton apart and sticks itself to the object it struck.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{

    public bool collidable;
    private bool collided = false;

    public void Hit(Collision collision)
    {
        if (!collided && collidable)
        {
            collided = true;
            Animator cherubAnim = transform.parent.gameObject.GetComponent<Animator>();
            Transform playerSkel = GameObject.Find("Skeleton").transform;

            // The blast centre sits 0.2 units above the struck transform and pushes each skeleton
            // Rigidbody within radius 5.
            explodeObjects(playerSkel, collision.transform);

            GetComponent<Collider>().enabled = false;
            transform.parent = null;
            // Unparenting the arrow changes the cherub's bound hierarchy, so the animator is
            // rebound with its playback time kept. The arrow then attaches to the struck object.
            float time = cherubAnim.playbackTime;
            cherubAnim.Rebind();
            cherubAnim.playbackTime = time;
            transform.parent = collision.transform;
            transform.position = collision.transform.position;
            FindObjectOfType<SFXGlobal>().PlayImpact();
        }

    }

    void explodeObjects(Transform ob, Transform col)
    {
        Rigidbody rig;
        if ((rig = ob.GetComponent<Rigidbody>()))
        {
            rig.AddExplosionForce(20.0f, col.position + new Vector3(0.0f, 0.2f, 0.0f), 5.0f, 0.0f, ForceMode.VelocityChange);
        }

        foreach (Transform child in ob)
        {
            explodeObjects(child, col);
        }
    }
}
