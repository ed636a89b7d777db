/*
 * Fades an Image in. Start zeroes its alpha, then Update waits fadeWait seconds and raises the
 * alpha linearly over fadeSpeed seconds; for example, with fadeSpeed 2 the alpha is 0.5 one second
 * into the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour {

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
		color = new Color(color.r, color.g, color.b, 0.0f);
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

				// Set alpha
				if(alpha >= 1.0f) {
					alpha = 1.0f;
					done = true;
				}
				color = new Color(color.r, color.g, color.b, alpha);
				image.color = color;
			}
		}
	}
}
