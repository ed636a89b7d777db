using UnityEngine;

public class FireBird : MonoBehaviour {

	public FireBird () {
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Looks up "Skeleton" by name every frame to stay on the player.
		transform.position = GameObject.Find("Skeleton").transform.position;
	}
}
