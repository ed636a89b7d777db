/*
 * Particle attack that points its trigger at the rocket's colliders and charges for three seconds
 * with rising audio pitch. It then fires by giving its particles gravity and stops half a second
 * later. Any particle entering the rocket kills it, and setting fireCancel from outside skips or
 * ends the charge.
 */
using System.Collections.Generic;
using UnityEngine;

public class Fireball : MonoBehaviour {

    ParticleSystem ps;
    public GameObject suckerParticle;
    List<ParticleSystem.Particle> enter = new List<ParticleSystem.Particle>();
    List<ParticleSystem.Particle> exit = new List<ParticleSystem.Particle>();
    float waitTime = 3;

    public AudioSource myAudio;
    public AudioClip myShoot;

    private float timePassed;
    public bool fireCancel;

    // Use this for initialization
    void OnEnable() {

        ps = GetComponent<ParticleSystem>();
        int index = 0;
        GameObject rocket= GameObject.Find("Rocket");
        if (rocket)
        {
            foreach (Collider collider in rocket.GetComponents<Collider>())
            {
                // Each collider on the object named Rocket gets its own trigger slot, numbered
                // from 0.
                ps.trigger.SetCollider(index, collider);
                index++;
            }
        }
        Instantiate(suckerParticle, transform.position, Quaternion.Euler(90, 90, 0));
    }

    void Update()
    {
        
        timePassed += Time.deltaTime;
        if (timePassed >= waitTime && !fireCancel)
        {
            myAudio.Stop();
            myAudio.loop = false;
            myAudio.pitch = 1f;
            myAudio.clip = myShoot;
            myAudio.Play();
            // fireCancel doubles as a fired flag, so this branch runs only once.
            fireCancel = true;
            ParticleSystem.MainModule moduleF = ps.main;
            moduleF.gravityModifierMultiplier = 1f;
            Invoke("StopFire", 0.5f);
        }
        else if(!fireCancel)
            myAudio.pitch = timePassed + 1;
    }

    void OnParticleTrigger()
    {
        int numEnter = ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enter);
        // killRocket is called on every trigger callback that reports at least one entering
        // particle.
        if (numEnter > 0)
        {
            GameObject.Find("Rocket").GetComponent<RocketController>().killRocket();
        }
    }

    public void StopFire()
    {
        ps.Stop();
    }
}
