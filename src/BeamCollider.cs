/*
 * Handles a bubble hitting the beam. The hit disables this collider, spawns effects, destroys the
 * bubble, halts any active fireball and sucker particles, and takes one point of health. When
 * health reaches zero, the player gets a bonus, the rocket is told the boss is dead, and the boss
 * parent is replaced by a wreck.
 */
using UnityEngine;

public class BeamCollider : MonoBehaviour {

    public GameObject explosionParticle;
    public GameObject electricParticle;
    public GameObject deadShip;

    //custom values
    public int shipHealth = 5;


    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bubble")
        {
            // With the collider off, no further bubble can register until it is enabled again, so
            // a single contact costs only one health point.
            GetComponent<Collider>().enabled = false;
            Instantiate(explosionParticle, other.transform.position, Quaternion.identity);
            Vector3 pos = new Vector3(transform.position.x, transform.position.y, -3f);
            Instantiate(electricParticle, pos, Quaternion.identity);
            Destroy(other.gameObject);
            
            Fireball fire;
            if (fire = FindObjectOfType<Fireball>())
            {
                fire.fireCancel = true;
                fire.StopFire();
            }
            GameObject sucker;
            if (sucker = GameObject.Find("Sucker(Clone)"))
            {
                sucker.GetComponent<ParticleSystem>().Stop();
            }

            // With the default of 5, the fifth hit brings health to 0 and ends the boss.
            shipHealth--;
            if(shipHealth <= 0)
            {
                FindObjectOfType<PlayerController>().bonusScore += 500;
                FindObjectOfType<RocketController>().BossKilled();
                Instantiate(deadShip, transform.parent.position, Quaternion.identity);
                Destroy(transform.parent.gameObject);
            }
        }
    }
}
