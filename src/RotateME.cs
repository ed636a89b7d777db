using UnityEngine;

public class RotateME : MonoBehaviour
{
	public float rotateX;
	public float rotateY;
	public float rotateZ;
	public bool rotate = true;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (rotate) {
			Rotate ();
		}
	}

	/// <summary>
	/// Adds the per-second rates, scaled by frame time, to the current Euler angles. The rates are
	/// therefore degrees per second regardless of frame rate.
	/// </summary>
	public void Rotate()
	{
		
		float rotX = rotateX * Time.deltaTime;
		float rotY = rotateY * Time.deltaTime;
		float rotZ = rotateZ * Time.deltaTime;

		Vector3 rotation = new Vector3 (rotX, rotY, rotZ);

		Vector3 rotate2 = gameObject.transform.rotation.eulerAngles;
		rotate2 += rotation;

		gameObject.transform.rotation = Quaternion.Euler (rotate2);
	}
}
