/*
 * Projectile that waits two seconds attached to its parent, then detaches, becomes physical and is
 * pushed toward the rocket. It is destroyed on touching anything except bubbles or enemies, and
 * leaves a shock effect when that thing is the player.
 */
using UnityEngine;

public class EnergyBall : MonoBehaviour {

    public GameObject shockEffect;
    public AudioClip shootSound;
    public AudioSource myAudio;

    // Use this for initialization
    void Start () {        
        Invoke("Shoot", 2f);
    }

    void Shoot()
    {
        myAudio.clip = shootSound;
        myAudio.Play();
        // Unparenting lets the rigidbody move in world space instead of following its former
        // parent.
        transform.parent = null;
        GetComponent<Rigidbody>().isKinematic = false;
        GetComponent<Collider>().enabled = true;

        //Add force
        RocketController rocket = FindObjectOfType<RocketController>();
        if (!rocket)
        {
            // Destroy takes effect at the end of the frame, so the rocket checks below still guard
            // the force code.
            Destroy(gameObject);
        }
        float distY = 2;
        if (rocket && rocket.bossAlive)
        {
            // The ball normally aims 2 units above the rocket; during the boss fight, once the
            // rocket is at y 491 or higher, it aims straight at it.
            if(rocket.transform.position.y >= 491f)
                distY = 0;
        }

        if (rocket)
        {
            Vector3 forceDirection = (rocket.transform.position + new Vector3(0, distY, 0)) - transform.position;
            forceDirection = forceDirection.normalized;
            // The direction is normalized, so the push is always 250 whatever the distance.
            GetComponent<Rigidbody>().AddForce(forceDirection * 250);
        }
    }
    
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag != "Bubble" && other.gameObject.tag != "Enemies")
        {
            if (other.gameObject.tag == "Player")
            {
                Instantiate(shockEffect, other.transform.position, Quaternion.identity);
            }
            Destroy(gameObject);
        }
    }
}
