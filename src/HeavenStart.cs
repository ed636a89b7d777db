/*
 * Plays a timed door-slam sequence, with each step scheduling the next by name through Invoke. The
 * door closes at 4 s and the three text lines appear at 5, 5.5 and 6 s. A bubble spawns with the
 * last line, and all three lines hide again at 7 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeavenStart : MonoBehaviour
{
    public Text textNO;
    public Text textANIMALS;
    public Text textALLOWED;

    public AudioClip slamSound;
    public AudioClip noAnimalsSound;
    public AudioSource myAudio;

    public GameObject bubble;

    private void Start()
    {

        Invoke("Slam", 4f);
    }

    private void Slam()
    {
        GetComponent<Animator>().SetBool("close", true);

        // Stop cuts whatever the source was already playing before the slam one-shot.
        myAudio.Stop();
        myAudio.PlayOneShot(slamSound);

        Invoke("No", 1f);
    }


    private void No()
    {
        myAudio.volume = 0.5f;
        myAudio.PlayOneShot(noAnimalsSound);
        textNO.enabled = true;
        Invoke("Animals", 0.5f);
    }

    private void Animals()
    {
        textANIMALS.enabled = true;
        Invoke("Allowed", 0.5f);
    }

    private void Allowed()
    {
        textALLOWED.enabled = true;
        Invoke("Clear", 1f);


        // launch bubbles as refreshment
        GameObject bubb = Instantiate(bubble);
        bubb.transform.position = new Vector3(0, 6.5f, 0f);
    }

    private void Clear()
    {
        textNO.enabled = false;
        textANIMALS.enabled = false;
        textALLOWED.enabled = false;
    }
}
