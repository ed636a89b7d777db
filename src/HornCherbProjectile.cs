/*
 * Status-effect particle attack. It registers every collider under the Player object as a trigger
 * target. When a particle enters one, it pulls the player down with ConstantForce components and
 * attaches three effects to the skeleton for ten seconds. Because the effect state, start time and
 * effect objects are static, all instances share one effect: any instance's Update can end it, and
 * a new hit only restarts the timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class HornCherbProjectile : MonoBehaviour {

    ParticleSystem ps;
    int index;
    GameObject player;
    GameObject skel;
    public GameObject[] particleEffect;
    /// <summary>
    /// Shared by all instances, so the effects are created once and can be destroyed by whichever
    /// instance clears the status.
    /// </summary>
    static GameObject[] playerParticle = new GameObject[3];
    List<ParticleSystem.Particle> enter = new List<ParticleSystem.Particle>();
    List<ParticleSystem.Particle> exit = new List<ParticleSystem.Particle>();

    public static bool effectStatus = false;
    private static float effectStart;
    private static float effectTime = 10;
    private Characters characters;


    // Use this for initialization
    void Start () {
        player = GameObject.Find("Player");
        skel = GameObject.Find("Skeleton");
        ps = GetComponent<ParticleSystem>();
        SetColliders(player.transform);
        characters = FindObjectOfType<Characters>();
    }

    private void SetColliders(Transform trans)
    {
        Collider collider;
        // The walk is recursive, so trigger slots are numbered depth-first, with each parent
        // before its children.
        if (collider = trans.GetComponent<Collider>())
        {
            ps.trigger.SetCollider(index, collider);
            index++;
        }

        foreach (Transform t in trans)
        {
            SetColliders(t);
        }
    }

    void OnParticleTrigger()
    {
        int numEnter = ps.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, enter);
        if (numEnter > 0)
        {
            // Every hit refreshes the start time, so a running effect lasts ten seconds from the
            // latest hit without adding more forces.
            effectStart = Time.time;
            if (!effectStatus)
            {
                effectStatus = true;
                DownwardForce(player.transform);
                // A destroyed effect tests as false, so the set is instantiated again on the next
                // fresh hit.
                if (!playerParticle[0])
                {
                    // Passing false places each effect relative to the skeleton rather than
                    // keeping its world position.
                    playerParticle[0] = Instantiate(particleEffect[0], skel.transform, false);
                    playerParticle[1] = Instantiate(particleEffect[1], skel.transform, false);
                    playerParticle[2] = Instantiate(particleEffect[2], skel.transform, false);
                }
            }
        }
    }

    private void Update()
    {
        // The effect ends 10 s after the last recorded hit.
        if (effectStatus && (Time.time - effectStart > effectTime))
        {
            effectStatus = false;
            DisableStatusEffect();
        }
    }

    private void DisableStatusEffect()
    {
        DownwardForce(player.transform, false);
        foreach (GameObject part in playerParticle)
        {
            if (part)
            {
                Destroy(part);
            }
        }
    }


    private void DownwardForce(Transform trans, bool enable = true)
    {
        if (enable)
        {
            Rigidbody rigid;
            if (rigid = trans.GetComponent<Rigidbody>())
            {
                ConstantForce constant;
                if (constant = rigid.gameObject.AddComponent<ConstantForce>())
                {
                    // Every rigidbody reached in the hierarchy gets -30 on Y; disabling removes
                    // one ConstantForce per transform.
                    constant.force = new Vector3(0, -30, 0);
                }
            }
        }
        else
        {
            ConstantForce constant;
            if (constant = trans.GetComponent<ConstantForce>())
            {
                Destroy(constant);
            }
        }

        foreach (Transform t in trans)
        {
            // The && pairs bind tighter than ||. For these two characters, break leaves the loop
            // at the named child, so that child and its later siblings get no force change.
            if ((characters.GetSavedCharacter() == Characters.GoldGoose && t.name == "Neck1") ||
                characters.GetSavedCharacter() == Characters.BabyCow && t.name == "Tail")
                break;
            DownwardForce(t, enable);
        }
    }

}
