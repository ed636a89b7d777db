/*
 * Fades an Image out. Start forces its alpha to 1, then Update waits fadeWait seconds and lowers
 * the alpha linearly to 0 over fadeSpeed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour {

	private float timePassed;
	public float fadeWait;
	public float fadeSpeed;
	private float fadePassed;

	private Color color;
	private Image image;

	private bool done;

	void Start () {
		image = GetComponent<Image>();
		color = image.color;
		color = new Color(color.r, color.g, color.b, 1.0f);
		image.color = color;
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
				// For example, with fadeSpeed 2, half a second into the fade gives 1 - 0.25 =
				// 0.75.
				alpha = 1.0f - alpha;

				// Set alpha
				if(alpha <= 0.0f) {
					alpha = 0.0f;
					done = true;
				}
				color = new Color(color.r, color.g, color.b, alpha);
				image.color = color;
			}
		}
	}
}
