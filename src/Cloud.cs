/*
 * Scrolls a cloud left while GameSystem.level is below 3. Speed and wrap point come from its
 * depth: at z -1 it moves 1 unit per second and wraps past x -9, at z 2 it moves 0.5 and wraps
 * past -6, and at any other z it moves 0.25 and wraps past -5.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {

	private float minX;
	private float speed;

	private GameSystem system;

	private void Start () {
		if(transform.position.z == -1.0f) {
			speed = -1.0f;
			minX = -9.0f;
		} else if(transform.position.z == 2.0f) {
			speed = -0.5f;
			minX = -6.0f;
		} else {
			speed = -0.25f;
			minX = -5.0f;
		}

		system = FindObjectOfType<GameSystem>();
	}

	private void Update () {
		if(system.level < 3) {
			if(transform.position.x < minX) {
				ResetCloud();
			} else {
				// The speed is in units per second, whatever the frame rate.
				transform.position = new Vector3(transform.position.x + (speed * Time.deltaTime), transform.position.y, transform.position.z);
			}
		}
	}

	private void ResetCloud () {
		// Wrapping to -minX mirrors the exit point; for example, a z -1 cloud reappears at x 9.
		Vector3 newPos = new Vector3(-minX, transform.position.y, transform.position.z);
		transform.position = newPos;
	}
}
