using UnityEngine;

/// <summary>
/// The beam that lifts the player at the start of level 3; it goes once end is set.
/// </summary>
public class LightBeam : MonoBehaviour {

	public bool end;

	private void Update () {
		if(end) {
			Destroy(gameObject);
		}
	}
}
