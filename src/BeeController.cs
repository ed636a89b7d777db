using UnityEngine;

/// <summary>
/// Crosses the screen away from the side it spawned on and removes itself past the far bound, so
/// GameSystem replaces it. A Player contact is worth 5 bonus points, as a goose is.
/// </summary>
public class BeeController : MonoBehaviour {

	public float speed = 2.0f;
	private float direction = 1.0f;
	private float boundsLeft;
	private float boundsRight;
	private bool collided = false;

	private void Start () {
		GameSystem system = FindObjectOfType<GameSystem>();
		// Bees spawn 1 unit outside a bound, so they go 1 unit past the far one.
		boundsLeft = system.boundsLeft - 1.0f;
		boundsRight = system.boundsRight + 1.0f;
		if(transform.position.x > 0.0f) {
			direction = -1.0f;
		}
	}

	private void Update () {
		float x = transform.position.x + (speed * direction * Time.deltaTime);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		if((direction > 0 && x > boundsRight) || (direction < 0 && x < boundsLeft)) {
			Destroy(gameObject);
		}
	}

	private void OnCollisionEnter (Collision collision) {
		if(!collided && collision.gameObject.tag == "Player") {
			collided = true;
			FindObjectOfType<PlayerController>().bonusScore += 5;
			Destroy(gameObject);
		}
	}
}
