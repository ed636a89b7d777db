using UnityEngine;

/// <summary>
/// Removes its object once its particle system is no longer alive.
/// </summary>
public class ParticleOneShot : MonoBehaviour {

	private ParticleSystem ps;

	private void Start () {
		ps = GetComponent<ParticleSystem>();
	}

	private void Update () {
		if(!ps.IsAlive()) {
			Destroy(gameObject);
		}
	}
}
