using UnityEngine;

public class QuickFlash : MonoBehaviour {

    private Light light;

	// Use this for initialization
	void Start () {
        light = GetComponent<Light>();
	}
	
	// Update is called once per frame
	void Update () {
        // Intensity drops by 15 per second, so an intensity of 3 fades out in 0.2 seconds.
        light.intensity -= Time.deltaTime * 15;
        if (light.intensity <= 0.0f) {
            Destroy(gameObject);
        }
	}
}
