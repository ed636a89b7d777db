/*
 * Places a wall just outside a GameSystem side bound when the scene starts. It is shifted outward
 * by half its world x scale; for example, scale 2 with boundsRight 5 puts it at x 6. When
 * leftBounds is false it always goes to the right side, whatever rightBounds holds.
 */
using UnityEngine;

public class GameBounds : MonoBehaviour {

	public bool leftBounds;
	public bool rightBounds;

	private void Start () {
		GameSystem game = FindObjectOfType<GameSystem>();
		float bound;
		float x;

		// Set bounds from game system
		if(leftBounds) {
			bound = game.boundsLeft;
			x = -(transform.lossyScale.x / 2.0f) + bound;
		} else {
			bound = game.boundsRight;
			x = transform.lossyScale.x / 2.0f + bound;
		}

		Vector3 newPos = new Vector3(x, transform.position.y, transform.position.z);
		transform.position = newPos;
	}
}
