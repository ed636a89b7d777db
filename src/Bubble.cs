using UnityEngine;

public class Bubble : MonoBehaviour {

	/// <summary>
	/// Shared by every bubble; while false (the holy flame), the Player passes bubbles without popping them.
	/// </summary>
	public static bool reactToPlayer = true;

	private void OnCollisionEnter (Collision collision) {
		if(reactToPlayer && collision.gameObject.tag == "Player") {
			Destroy(gameObject);
		}
	}
}
