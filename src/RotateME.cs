using UnityEngine;

public class RotateME : MonoBehaviour
{
	public float rotateX;
	public float rotateY;
	public float rotateZ;
	public bool rotate = true;
	private Vector3 angles;

	// Use this for initialization
	void Start()
	{
		angles = gameObject.transform.rotation.eulerAngles;
	}

	// Update is called once per frame
	void Update()
	{
		if (rotate) {
			Rotate ();
		}
	}

	/// <summary>
	/// Adds the per-second rates, scaled by frame time, to the Euler angles kept since Start, as
	/// read-back angles would fold near ninety degrees of X. The rates are therefore degrees per
	/// second regardless of frame rate.
	/// </summary>
	public void Rotate()
	{
		
		float rotX = rotateX * Time.deltaTime;
		float rotY = rotateY * Time.deltaTime;
		float rotZ = rotateZ * Time.deltaTime;

		Vector3 rotation = new Vector3 (rotX, rotY, rotZ);

		angles += rotation;

		gameObject.transform.rotation = Quaternion.Euler (angles);
	}
}
