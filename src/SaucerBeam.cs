/*
 * Runs the saucer boss once the main camera reaches y 496. Each cycle fires a fireball and starts
 * pulling, enables the beam collider 0.5 s later, disables it and stops pulling at 3 s, and allows
 * the next shot 5 s after that, for an 8 s cycle. While pulling, FixedUpdate draws nearby bubbles
 * toward the saucer. Trash may also spawn at random after a five-second wait.
 */
using UnityEngine;

public class SaucerBeam : MonoBehaviour
{
    private bool startBoss = false;
    public GameObject fireBall;
    private bool readyToShoot = true;
    private float timePassed;
    private float waitTime = 5f;

    public GameObject[] trash;

    bool suck;
    // Custom values
    public float pullRadius = 3;
    public float pullForce = 5;
    Collider beamCollider;
    Transform mainCamera;

    // Use this for initialization
    void Start()
    {
        beamCollider = GameObject.Find("BeamCollider").GetComponent<Collider>();
        mainCamera = GameObject.Find("Main Camera").transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (startBoss)
        {
            timePassed += Time.deltaTime;
            // After the wait, each frame has a 24 in 1000 chance (976 to 999 out of 0 to 999) to
            // spawn one random trash piece under the Trash object, and the wait then restarts.
            if (timePassed > waitTime && Random.Range(0,1000) > 975)
            {
                Instantiate(trash[Random.Range(0, trash.Length)], new Vector3(0, 0, 0), Quaternion.identity, GameObject.Find("Trash").transform);
                timePassed = 0;
            }
            if (readyToShoot)
            {
                Instantiate(fireBall, transform.position, Quaternion.identity);
                suck = true;
                // readyToShoot stays false until ShootAgain, so the Invoke chain starts once per
                // shot.
                readyToShoot = false;
                Invoke("EnableCollider", 0.5f);
                Invoke("ResetBeam", 3f);
            }
        }
        else
        {
            if (mainCamera.position.y >= 496)
            {
                startBoss = true;
            }
        }

    }

    void EnableCollider()
    {
        beamCollider.enabled = true;
    }

    void ResetBeam()
    {
        suck = false;
        beamCollider.enabled = false;
        Invoke("ShootAgain", 5f);
    }

    void ShootAgain()
    {
        readyToShoot = true;
    }

    // Apply pull on targets
    public void FixedUpdate()
    {
        if (suck)
        {
            foreach (Collider col in Physics.OverlapSphere(transform.position, pullRadius))
            {
                if (col.tag == "Bubble")
                {
                    Vector3 forceDirection = transform.position - col.transform.position;
                    // The pull direction is normalized, so distance inside the radius does not
                    // change strength. It is scaled per physics step: with pullForce 5 and a 0.02
                    // s step, each step adds 0.1.
                    col.gameObject.GetComponent<Rigidbody>().AddForce(forceDirection.normalized * pullForce * Time.fixedDeltaTime);
                }
            }
        }
    }
}
