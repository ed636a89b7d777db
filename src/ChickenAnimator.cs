/*
 * While startAnim is true, rolls once a second with a 20% chance to set one of two Animator bools,
 * flap or look, picked evenly. After a pick it clears both bools and waits five seconds before
 * rolling again.
 */
using UnityEngine;

public class ChickenAnimator : MonoBehaviour {
    private Animator anim;
    public bool startAnim;
    private float timePassed;
    private float waitTime;
    private bool animPlayed;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (startAnim)
        {
            if (!animPlayed)
            {
                timePassed += Time.deltaTime;
                if (timePassed > 1)
                {
                    timePassed = 0;
                    // Integer Random.Range excludes its max, so 80 to 99 out of 0 to 99 gives a
                    // 20% chance.
                    if (Random.Range(0, 100) >= 80)
                    {
                        if(Random.Range(0, 2) > 0)
                        {
                            anim.SetBool("chickenFlap", true);
                        }
                        else
                        {
                            anim.SetBool("chickenLook", true);
                        }
                        animPlayed = true;
                    }
                }
            }
            else
            {
                waitTime += Time.deltaTime;
                // Runs on the frame after the pick, so each bool stays true for only one frame.
                anim.SetBool("chickenLook", false);
                anim.SetBool("chickenFlap", false);
                if (waitTime > 5)
                {
                    waitTime = 0;
                    animPlayed = false;
                }
            }
        }
    }
}
