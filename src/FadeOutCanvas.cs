/*
 * Fades a whole CanvasGroup out: its alpha starts at 1, holds for fadeWait seconds, then falls
 * linearly to 0 over fadeSpeed seconds. After that, done stops further updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutCanvas : MonoBehaviour {

	private float timePassed;
	public float fadeWait;
	public float fadeSpeed;
	private float fadePassed;

	private Color color;
	private CanvasGroup image;

	private bool done;

	void Start () {
		image = GetComponent<CanvasGroup>();
		image.alpha = 1.0f;
	}

	void Update () {
		// Fade update
		if(!done) {
			// Set wait
			if(fadeWait > timePassed) {
				timePassed += Time.deltaTime;
			} else {
				fadePassed += Time.deltaTime;
				float alpha = fadePassed/fadeSpeed;
				alpha = 1.0f - alpha;

				// Set alpha
				if(alpha <= 0.0f) {
					alpha = 0.0f;
					done = true;
				}
				image.alpha = alpha;
			}
		}
	}
}
