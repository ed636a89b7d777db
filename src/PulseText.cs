/*
 * Makes a UI Text pulse by changing its font size one point at a time between min and max,
 * starting at max and shrinking first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PulseText : MonoBehaviour {
    public int max;
    public int min;
    public float speed;
    private float timePassed = 0.0f;
    private bool grow = false;
    private Text myText = null;

	// Use this for initialization
	void Start () {
        myText = GetComponent<Text>();
        myText.fontSize = max;
	}
	
	// Update is called once per frame
	void Update () {
        // speed sets steps per second: each time timePassed reaches 1 the size moves one point and
        // the leftover time is dropped, so speed 4 gives about one step every 0.25 s.
        timePassed += Time.deltaTime * speed;

        if (timePassed >= 1.0f) {
            timePassed = 0.0f;
            if (grow) {
                int newSize = myText.fontSize + 1;
                if (newSize <= max) {
                    myText.fontSize = newSize;
                } else {
                    grow = false;
                }
            } else {
                int newSize = myText.fontSize -1;
                if (newSize >= min) {
                    myText.fontSize = newSize;
                } else {
                    grow = true;
                }
            }
        }
	}
}
