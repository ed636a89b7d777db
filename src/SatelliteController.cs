/*
 * Moves a hazard sideways across the level and removes it once it passes the bounds, which
 * GameSystem widens by its gooseOffset. Every three seconds it spawns the effect as a child and
 * arms its sphere collider from one to 3.25 seconds later, fading the sound in and out with it.
 * Player contact with the sphere pushes the skeleton and its children outward; other contact plays
 * a clang once.
 */
using UnityEngine;

public class SatelliteController : MonoBehaviour {

	private float speed = 1;
	public bool goRight;
	private bool collided;

	private float waitTime = 3;
	private float fadeOutTime = 1;
	private float boundsLeft;
	private float boundsRight;

	private AudioSource audioSource;
	private float timePassed;
	private bool isAlive = true;

	public GameObject effect;
	private Transform player;

	private bool playFadeIn;
	private bool playFadeOut;
	private bool playSound = true;

	private float fadeOutPassed;

	void Start () {
		GameSystem temp = FindObjectOfType<GameSystem> ();
		boundsLeft = temp.boundsLeft - temp.gooseOffset;
		boundsRight = temp.boundsRight + temp.gooseOffset;
		audioSource = GetComponent<AudioSource> ();

		player = GameObject.Find ("Skeleton").transform;
	}

	// Update is called once per frame
	void Update () {
		if (isAlive) {

			float currX = transform.position.x;
			float newX;
			if (goRight) {
				if (currX > boundsRight) {
					// Destroy takes effect after this frame, so the move below still runs once.
					Destroy (gameObject);
				}

				newX = currX + speed * Time.deltaTime;
			} else {
				if (currX < boundsLeft) {
					Destroy (gameObject);
				}

				newX = currX - speed * Time.deltaTime;
			}

			transform.position = new Vector3 (newX, transform.position.y, transform.position.z);
			timePassed += Time.deltaTime;
			if (timePassed > waitTime) {
				timePassed = 0;
				// The on and off calls run one and 3.25 seconds after each spawn, so the collider
				// is live for 2.25 seconds.
				GameObject lightning = Instantiate (effect, transform.position, Quaternion.identity, gameObject.transform);

				Invoke ("turnOnCollider", 1);
				Invoke ("turnOffCollider", 3.25f);
			}
		} else {
			float currX = transform.position.x;
			float currY = transform.position.y;
			if (currX > boundsRight || currX < boundsLeft || currY < 0) {
				Destroy (gameObject);
			}
		}

		if (playFadeIn) {
			fadeOutPassed += Time.deltaTime;
			// Volume climbs half a unit per second and reaches 0.5 after one second; the fade-out
			// mirrors it down to 0.
			audioSource.volume = fadeOutPassed / 2;
			if (fadeOutPassed > fadeOutTime) {
				playFadeIn = false;
				audioSource.volume = 0.5f;
			}
		} else if (playFadeOut) {
			fadeOutPassed += Time.deltaTime;
			audioSource.volume = 0.5f - fadeOutPassed / 2;
			if (fadeOutPassed > fadeOutTime) {
				playFadeOut = false;
				audioSource.volume = 0;
			}
		}

	}

	void turnOnCollider()
	{
		GetComponent<SphereCollider> ().enabled = true;
		// Playback starts at a random point in the first 20 seconds and at zero volume, so the
		// fade-in begins silent.
		audioSource.time = Random.Range (0f, 20f);
		audioSource.Play ();
		audioSource.volume = 0;
		fadeOutPassed = 0;
		playFadeIn = true;
		playFadeOut = false;
	}

	void turnOffCollider()
	{
		GetComponent<SphereCollider> ().enabled = false;
		fadeOutPassed = 0;
		playFadeOut = true;
		playFadeIn = false;
	}

	void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "Player") {
			// Only the sphere, which is live during each effect, causes the explosion; other
			// colliders just clang.
			if (collision.contacts [0].thisCollider is SphereCollider) {
				explodeObjects ();
			} else {
				PlayHitSound ();
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player") {
			explodeObjects ();
		}
	}

	/// <summary>
	/// Walks ob and its children depth first, giving each rigidbody a velocity change away from
	/// this object's position, with radius 7 and upward modifier -3.
	/// </summary>
	void explodeObjects(Transform ob = null)
	{
		if (!ob) {
			ob = player;
		}

		Rigidbody rigid;
		if (rigid = ob.GetComponent<Rigidbody> ()) {
			rigid.AddExplosionForce (1, transform.position, 7, -3, ForceMode.VelocityChange);
		}
		foreach (Transform ob1 in ob) {
			explodeObjects (ob1);
		}
	}

	void PlayHitSound()
	{
		if (playSound) {
			FindObjectOfType<SFXGlobal> ().PlayClang ();
			// Cleared and never set back, so the clang plays once per satellite.
			playSound = false;
		}
	}
}
