/*
 * Runs an enemy drone that starts one unit inside a randomly chosen side bound. It repeatedly
 * climbs or drops toward three units above the player, and it fires a camera flash when the player
 * is near in height. While the drone is alive, Update drives two independent state machines,
 * MoveCheck and CameraCheck. Player trigger contacts lower droneHealth and add smoke at
 * smokeHealth. At zero they award bonus score, clear GameSystem.droneSpawned and turn the first
 * child's parts into physics chunks scattered by an explosion force.
 */
using UnityEngine;

public class DroneController : MonoBehaviour {

	/// <summary>
	/// Flash cycle: wait 2 seconds while in range, ramp the light from 0 to 100 over 0.1 seconds,
	/// then ramp it back down over 0.1 seconds.
	/// </summary>
	private float flashWait = 2.0f;
	private float flashTime;
	private float flashDuration = 0.1f;
	private bool flashStart = false;
	private bool flashStop = false;

	private float moveWait = 0.5f;
	private float moveTime;
	private float moveSpeed = 8.0f;
	private bool isMoving = false;
	private float moveY;
	private bool moveUp;

	private bool collided = false;

	private Animator animator;

	public GameObject smokeEffect;
	public GameObject explodeEffect;
	private GameObject localSmoke;
	private bool inRange = false;

	private bool isAlive = true;
	/// <summary>
	/// Smoke appears when hits bring droneHealth exactly to smokeHealth; the drone dies at 0 or
	/// below.
	/// </summary>
	public int droneHealth = 2;
	public int smokeHealth = 1;

	private SFXGlobal sfx;

	private GameObject player;

	private void Start () {
		GetComponentInChildren<Light>().intensity = 0.0f;

		player = GameObject.Find("Skeleton");

		// Direction
		if(Random.Range(0, 2) > 0) {
			transform.position = new Vector3(FindObjectOfType<GameSystem>().boundsRight - 1, transform.position.y, transform.position.z);
			transform.rotation = Quaternion.Euler(0, 45, 0);
		} else {
			transform.position = new Vector3(FindObjectOfType<GameSystem>().boundsLeft + 1, transform.position.y, transform.position.z);
			transform.rotation = Quaternion.Euler(0, 0, 0);
		}

		// Animator
		animator = GetComponentInChildren<Animator>();

		// Colliders off for chunks
		SwitchColliders(transform.GetChild(0), false);

		sfx = FindObjectOfType<SFXGlobal>();
	}

	private void Update () {
		if(isAlive) {
			// In player range
			float dist = transform.position.y - player.transform.position.y;
			if(dist <= 4 && dist > -1){
				inRange = true;
			} else {
				inRange = false;
			}

			CameraCheck();
			MoveCheck();

			// Stop hit animation if player hasn't called again
			if(!collided) {
				animator.SetBool("hit", false);
			}
		}
	}

	private void MoveCheck () {
		// Moving
		if(isMoving) {
			float moveToY;
			float y = transform.position.y;
			float eased = moveSpeed;
			// Slows near the target: quarter speed within 0.5 units, half speed within 1 unit, and
			// the full 8 units per second otherwise.
			if((moveUp && y + 0.5f > moveY) || (!moveUp && y - 0.5f < moveY)) {
				eased = moveSpeed/4;
			} else if((moveUp && y + 1.0f > moveY) || (!moveUp && y - 1.0f < moveY)) {
				eased = moveSpeed/2;
			}
			if(moveUp) {
				moveToY = y + (eased * Time.deltaTime);
			} else {
				moveToY = y - (eased * Time.deltaTime);
			}

			// Move
			transform.position = new Vector3(transform.position.x, moveToY, transform.position.z);

			// Stop
			if((moveUp && moveToY > moveY) || (!moveUp && moveToY < moveY)) {
				isMoving = false;
				moveTime = 0.0f;
			}
		}
		// Moving time
		else {
			moveTime += Time.deltaTime;
			// After 0.5 seconds at rest, it targets the player's height plus 3, rounded and
			// clamped to the range 15 to 650.
			if(moveTime > moveWait) {
				isMoving = true;

				// Set position
				moveY = Mathf.RoundToInt(player.transform.position.y + 3);
				moveY = Mathf.Clamp(moveY, 15, 650);

				// Set direction
				if(moveY > transform.position.y) {
					moveUp = true;
				} else {
					moveUp = false;
				}
			}
		}
	}

	private void CameraCheck () {
		// Turn up light
		if(flashStart) {
			flashTime += Time.deltaTime;
			// Intensity is the elapsed fraction of the ramp times 100; for example, 0.05 seconds
			// into the 0.1-second ramp gives 50.
			float alpha = (flashTime / flashDuration) * 100;
			alpha = Mathf.Clamp(alpha, 0.0f, 100.0f);
			GetComponentInChildren<Light>().intensity = alpha;

			// Reset time and start dimming the dial
			if(alpha == 100.0f) {
				sfx.PlayCamera();
				flashStop = true;
				flashStart = false;
			}
		}
		// Turn down light
		else if(flashStop) {
			flashTime -= Time.deltaTime;
			float alpha = (flashTime / flashDuration) * 100;
			alpha = Mathf.Clamp(alpha, 0.0f, 100.0f);
			GetComponentInChildren<Light>().intensity = alpha;

			if(alpha == 0.0f) {
				flashStop = false;
			}
		}

		// Set flash to begin
		else if(inRange && flashTime <= flashWait) {
			flashTime += Time.deltaTime;
			if(flashTime >= flashWait) {
				flashStart = true;
				flashTime = 0.0f;
			}
		}
	}

	private void OnTriggerEnter (Collider collision) {
		// collided blocks repeat hits until ClearCollision runs 0.2 seconds later, and it keeps
		// the hit flag set in Update until then.
		if(!collided && isAlive && collision.gameObject.tag == "Player") {
			collided = true;
			animator.SetBool("hit", true);
			Invoke("ClearCollision", 0.2f);

			// Explode effect for player
			Transform ske = GameObject.Find("Skeleton").transform;
			// Pushes every rigidbody in the player's skeleton away from the drone.
			explodeObjects(ske, false);

			// Damage
			droneHealth--;
			if(droneHealth <= 0) {
				FindObjectOfType<PlayerController>().bonusScore += 25;

				// Kill
				GetComponent<AudioSource>().Stop();
				Instantiate(explodeEffect, transform.position, Quaternion.identity, this.transform);
				isAlive = false;
				FindObjectOfType<GameSystem>().droneSpawned = false;
				GetComponentInChildren<Light>().intensity = 0.0f;
				GetComponent<Collider>().enabled = false;
				animator.enabled = false;

				// Chunks
				SwitchColliders(transform.GetChild(0), true);
				explodeObjects(transform.GetChild(0), true);
			} else {
				if(droneHealth == smokeHealth) {
					localSmoke = Instantiate(smokeEffect, transform.position, Quaternion.Euler(270.0f, 90.0f, 0.0f), transform.GetChild(0));
					sfx.PlayClang();
				} else {
					sfx.PlayClang();
				}
			}
		}
	}

	private void ClearCollision () {
		collided = false;
	}

	/// <summary>
	/// Applies a velocity-change explosion to every rigidbody under ob, centred on the drone with
	/// radius 5. The player's bodies get force 15 with no lift; the drone's own chunks get 10 with
	/// an upward modifier of 1.
	/// </summary>
	private void explodeObjects (Transform ob, bool self) {
		Rigidbody rigid;
		if(rigid = ob.GetComponent<Rigidbody>()) {
			float upMod = 0;
			float force = 15.0f;
			if(self) {
				force = 10.0f;
				upMod = 1;
			}
			rigid.AddExplosionForce(force, transform.position, 5.0f, upMod, ForceMode.VelocityChange);
		}
		foreach(Transform tran in ob) {
			explodeObjects(tran, self);
		}
	}

	/// <summary>
	/// Enabling gives ob and all its descendants active colliders and non-kinematic bodies with
	/// gravity; disabling makes them kinematic and collider-free.
	/// </summary>
	private void SwitchColliders (Transform ob, bool enable) {
		Collider col;
		if(col = ob.GetComponent<Collider>()) {
			col.enabled = enable;
		}
		Rigidbody rigid;
		if(rigid = ob.GetComponent<Rigidbody>()) {
			rigid.isKinematic = !enable;
			rigid.useGravity = enable;
		}
		foreach(Transform tran in ob) {
			SwitchColliders(tran, enable);
		}
	}
}
