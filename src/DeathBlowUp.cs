using UnityEngine;

/// <summary>
/// Blows a rocket piece away from where it is, then removes it.
/// </summary>
public class DeathBlowUp : MonoBehaviour {

	public float blowForce = 10.0f;
	public float lifeTime = 3.0f;

	private void Start () {
		// The blast sits just below the piece, a little to one side, so the pieces scatter upward.
		Vector3 blast = transform.position + new Vector3(Random.Range(-1.0f, 1.0f), -1.0f, 0.0f);
		GetComponent<Rigidbody>().AddExplosionForce(blowForce, blast, 5.0f, 0.0f, ForceMode.VelocityChange);
		Destroy(gameObject, lifeTime);
	}
}
