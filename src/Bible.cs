/*
 * Makes a falling Bible that stays still until it is within 5 units above the player's skeleton,
 * then drops under gravity while spinning with a random torque. Its first touch with the player
 * spawns a HolyFlame on the skeleton for 5 seconds. During that time Bubble.reactToPlayer is off.
 */
using UnityEngine;

public class Bible : MonoBehaviour
{
	private bool collidable = true;
	private Transform playerSkel;
	private float boundsLeft;
	private float boundsRight;
	public GameObject holyFlamePrefab;
	private GameObject effect;
	private bool pendingStatusEffect = false;
	private PlayerController player;

	private bool startFall = false;
	private Vector3 torque;

	void Start()
	{
		playerSkel = GameObject.Find("Skeleton").transform;
		GameSystem gameSys = FindObjectOfType<GameSystem>();
		boundsLeft = gameSys.boundsLeft;
		boundsRight = gameSys.boundsRight;

		torque = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f));
	}

	void Update()
	{
		Vector3 pos = transform.position;
		if(pos.y < (playerSkel.position.y - 20.0f) || pos.x > (boundsRight + 1.0f) || pos.x < (boundsLeft - 1.0f)) {
			// While the effect is pending the object is kept, because destroying it would cancel
			// the invoked EndStatusEffect.
			if(!pendingStatusEffect) {
				Destroy(gameObject);
			}
		}

		if(!startFall) {
			if((pos.y - playerSkel.position.y) < 5.0f) {
				startFall = true;
				GetComponent<Rigidbody>().isKinematic = false;
				GetComponent<Rigidbody>().useGravity = true;
				return;
			}
		}

		GetComponent<Rigidbody>().AddTorque(torque);
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collidable && collision.gameObject.tag == "Player") {
			collidable = false;
			// The name lookup stops a second Bible from adding another flame while one already
			// exists.
			if(GameObject.Find("HolyFlame") == null) {
				effect = Instantiate(holyFlamePrefab, playerSkel.position, Quaternion.identity, playerSkel);
				effect.name = "HolyFlame";
				Invoke("EndStatusEffect", 5.0f);
				pendingStatusEffect = true;
				Bubble.reactToPlayer = false;
			}
		}
	}

	void EndStatusEffect()
	{
		Bubble.reactToPlayer = true;
		pendingStatusEffect = false;
		// The flame's particle systems are stopped rather than the object destroyed.
		effect.GetComponent<ParticleSystem>().Stop();
		effect.GetComponentInChildren<ParticleSystem>().Stop();
	}
}
