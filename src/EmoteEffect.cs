/*
 * Rocks the object about z between -rotateRange and +rotateRange at rotateSpeed degrees per
 * second, but only while the parent CanvasGroup is visible. currentRange counts degrees travelled
 * since the last turn and restarts at -rotateRange. Each swing after the first therefore covers
 * twice rotateRange before the angle is set to the end stop and the direction flips. The first
 * swing starts from 0 and covers rotateRange.
 */
using UnityEngine;

public class EmoteEffect : MonoBehaviour {

	public float rotateRange;
	public float rotateSpeed;
	private bool rotateRight;
	private float currentRange;

	private void Update () {
		if(GetComponentInParent<CanvasGroup>().alpha > 0f) {
			// Rotate
			float rot = rotateSpeed * Time.deltaTime;
			float currentRot = gameObject.transform.rotation.eulerAngles.z;
			if(rotateRight) {
				float newRot = currentRot + rot;
				if(rot + currentRange >= rotateRange) {
					rotateRight = false;
					currentRange = -rotateRange;
					gameObject.transform.rotation = Quaternion.Euler(0, 0, rotateRange);
				}
				else {
					gameObject.transform.rotation = Quaternion.Euler(0, 0, newRot);
					currentRange += rot;
				}

			} else {
				float newRot = currentRot - rot;
				if(rot + currentRange >= rotateRange) {
					rotateRight = true;
					currentRange = -rotateRange;
					gameObject.transform.rotation = Quaternion.Euler(0, 0, -rotateRange);
				}
				else {
					gameObject.transform.rotation = Quaternion.Euler(0, 0, newRot);
					currentRange += rot;
				}
			}
		}
	}
}
