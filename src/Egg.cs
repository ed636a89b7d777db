/*
 * Destroys the egg once it is more than one unit past either GameSystem side bound or below y -1.
 * The bounds are read once in Start.
 */
using UnityEngine;

public class Egg : MonoBehaviour {
	
	private float left;
	private float right;
	
	private void Start () {
		GameSystem system = FindObjectOfType<GameSystem>();
		left = system.boundsLeft;
		right = system.boundsRight;
	}

	private void Update () {
		if(transform.position.x > right + 1 || transform.position.x < left - 1 || transform.position.y < -1){
			Destroy(gameObject);
		}
	}
}
