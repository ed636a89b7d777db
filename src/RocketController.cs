/*
 * Drives the rocket stage. After a delay it attaches the rope to the skeleton and scrolls the
 * camera upward, and on each physics step it either steers the rocket toward the held mouse or
 * flies it up at a fixed velocity. The score shows the rocket's rounded y plus the carried
 * GameSystem height. Camera height gates the stage: it halts at 496.5 until BossKilled leads to
 * MoveAgain, and past 526 the rocket is flung away and LoadNextLevel runs three seconds later. A
 * collision with a solid body that is not tagged Player or Bubble ends the game through
 * killRocket.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketController : MonoBehaviour {

	private bool cameraFollow;
	/// <summary>
	/// Camera climb rate in world units per second while cameraFollow is set.
	/// </summary>
	private float speed = 2;
	public bool stopMovement;

	private float waitTime = 0.5f;
	/// <summary>
	/// Starts equal to waitTime, so the first blink happens on the first step of the instruction
	/// animation.
	/// </summary>
	private float timePassed = 0.5f;

	private bool dragRocket;
	private Camera gameCamera;

	public GameObject[] explosionParticle;

	private Text UIScore;
	private GameObject instruction1;
	private GameObject instruction2;
	private bool animateInstruction;
	private bool animate1;
	private Rigidbody rig;
	private GameObject panel;
	/// <summary>
	/// Holds the camera at 496.5 while set; only MoveAgain clears it.
	/// </summary>
	public bool bossAlive = true;
	private CanvasGroup pauseButton;
	private PlayerController playerController;

	private bool cheat;

	void Awake()
	{
		GameSystem.gameLevel = 2;
	}

	void Start () {

		pauseButton = GameObject.Find ("Pause Panel").GetComponent<CanvasGroup>();

		playerController = FindObjectOfType<PlayerController> ();
		panel = GameObject.Find ("Restart");
		panel.SetActive (false);

		GetComponent<RopeScript> ().target = GameObject.Find ("Skeleton").transform; 
		// The rope and the camera climb begin 9.25 seconds in; the target is set just above so
		// that RopeScript's OnEnable can build toward it.
		Invoke ("EnableRope", 9.25f);
		gameCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();

		UIScore = GameObject.Find ("Score").GetComponent<Text>();
		instruction1 = GameObject.Find ("Instruction1");
		instruction2 = GameObject.Find ("Instruction2");

		rig = gameObject.GetComponent<Rigidbody> ();


	}
	
	void FixedUpdate () {

		if (Input.GetKeyUp (KeyCode.W) && !cheat) {
			cheat = true;
			// Pressing W jumps the rocket and the camera up 485 units together, so the rocket
			// stays in view; the flag allows this only once.
			transform.position += new Vector3 (0, 485, 0);
			gameCamera.transform.position += new Vector3 (0, 485, 0);
		}

		// For example, a y of 12.6 with 100 carried gives 113; negative totals are shown as 0.
		int heightScore = Mathf.RoundToInt (transform.position.y) + GameSystem.heightScore;
		if (heightScore < 0) {
			heightScore = 0;
		}
		playerController.heightScore = heightScore;
		UIScore.text = heightScore.ToString();

		// The boss check comes first, so while bossAlive is true the level-end branch below cannot
		// run, even above 526.
		if (gameCamera.transform.position.y >= 496.5 && bossAlive) {
			cameraFollow = false;
			stopMovement = true;
		} else if (gameCamera.transform.position.y >= 526) {
			// Level end: the rope is removed and the skeleton is moved under Player, out of the
			// rocket where BuildRope placed it. The rocket loses its trails and colliders and is
			// thrown down and to the right before this script disables itself.
			FindObjectOfType<RopeScript> ().DestroyRope ();
			GameObject.Find ("Skeleton").transform.parent = GameObject.Find ("Player").transform;
			stopMovement = true;
			dragRocket = false;
			ParticleSystem[] trails = GetComponentsInChildren<ParticleSystem> ();
			foreach (ParticleSystem t in trails) {
				Destroy (t);
			}
			Collider[] cols = GetComponents<Collider> ();
			foreach (Collider c in cols) {
				c.enabled = false;
			}
			rig.mass = 10;
			rig.velocity = new Vector2 (10, -100);
			this.gameObject.GetComponent<RocketController> ().enabled = false;
			Invoke ("LoadNextLevel", 3);
			return;
		}

		if (cameraFollow) {
			float height = gameCamera.transform.position.y + (speed * Time.deltaTime);
			// Camera x is pinned to 0 and z to -10; only y advances.
			gameCamera.transform.position = new Vector3 (0, height, -10);
		}

		if (dragRocket) {
			Vector2 screenBounds = gameCamera.ViewportToWorldPoint (new Vector3(0,0, gameCamera.nearClipPlane));
			Vector2 screenBounds2 = gameCamera.ViewportToWorldPoint (new Vector3(1,1, gameCamera.nearClipPlane));
			// The mouse point is clamped to the visible world rectangle, so the rocket cannot be
			// pulled off screen.
			Vector2 vector3 = gameCamera.ScreenToWorldPoint (Input.mousePosition);
			vector3 = new Vector2(Mathf.Clamp(vector3.x, screenBounds.x, screenBounds2.x), Mathf.Clamp(vector3.y, screenBounds.y, screenBounds2.y));

			// Velocity is ten times the gap to the pointer, so the rocket slows as it arrives: a
			// gap of 0.5 units gives 5 units per second.
			Vector2 dist = -(transform.position - new Vector3(vector3.x, vector3.y, 0))*10;
			rig.velocity = dist;

			// Sideways speed over 1 unit per second yaws the rocket toward 160 or 200 degrees at
			// 50 degrees per second; slower motion returns it to 180.
			if (dist.x > 1) {
				if (rig.rotation.eulerAngles.y > 160) {
					rig.rotation = Quaternion.Euler (rig.rotation.eulerAngles.x, rig.rotation.eulerAngles.y - 50 * Time.deltaTime, rig.rotation.eulerAngles.z);
				}
			} else if (dist.x < -1) {
				if (rig.rotation.eulerAngles.y < 200) {
					rig.rotation = Quaternion.Euler (rig.rotation.eulerAngles.x, rig.rotation.eulerAngles.y + 50 * Time.deltaTime, rig.rotation.eulerAngles.z);
				}
			} else {
				FixRocketRotation();
			}

		} else {

			if (!stopMovement) {
				// Without drag, the rocket moves along its own up axis plus one world unit per
				// second upward.
				gameObject.GetComponent<Rigidbody> ().velocity = transform.up + new Vector3 (0, 1, 0);
			}else {
				gameObject.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, 0);
			}


			FixRocketRotation();
		}

		if (animateInstruction) {
			timePassed += Time.deltaTime;

			// Alternates both instruction alphas between 0.7 and 0.9 every half second, using
			// instruction1's colour channels for both.
			if (timePassed >= waitTime) {
				timePassed = 0;
				Color temp = instruction1.GetComponent<SpriteRenderer> ().color;
				if (animate1) {
					animate1 = false;
					instruction1.GetComponent<SpriteRenderer> ().color = new Color (temp.r, temp.g, temp.b, 0.7f);
					instruction2.GetComponent<TextMesh> ().color = new Color (temp.r, temp.g, temp.b, 0.7f);
				} else {
					animate1 = true;
					instruction1.GetComponent<SpriteRenderer> ().color = new Color (temp.r, temp.g, temp.b, 0.9f);
					instruction2.GetComponent<TextMesh> ().color = new Color (temp.r, temp.g, temp.b, 0.9f);
				}
			}
		}

	}

	/// <summary>
	/// Turns the rocket's yaw toward 180 at 50 degrees per second, snapping to 180 once it passes
	/// 175 from below or drops under 185 from above.
	/// </summary>
	void FixRocketRotation()
	{
		if (rig.rotation.eulerAngles.y != 185) {
			if (rig.rotation.eulerAngles.y < 180) {
				rig.rotation = Quaternion.Euler (rig.rotation.eulerAngles.x, rig.rotation.eulerAngles.y + 50 * Time.deltaTime, rig.rotation.eulerAngles.z);
				if (rig.rotation.eulerAngles.y > 175) {
					rig.rotation = Quaternion.Euler (rig.rotation.eulerAngles.x, 180, rig.rotation.eulerAngles.z);
				}
			} else if (rig.rotation.eulerAngles.y > 180) {
				rig.rotation = Quaternion.Euler (rig.rotation.eulerAngles.x, rig.rotation.eulerAngles.y - 50 * Time.deltaTime, rig.rotation.eulerAngles.z);
				if (rig.rotation.eulerAngles.y < 185) {
					rig.rotation = Quaternion.Euler (rig.rotation.eulerAngles.x, 180, rig.rotation.eulerAngles.z);
				}
			}
		}
	}

	/// <summary>
	/// Restores the pause button and enables the rope component, whose OnEnable builds the rope. It
	/// also starts the camera climb and turns on the rocket's colliders; the instruction appears
	/// two seconds later.
	/// </summary>
	void EnableRope()
	{
		pauseButton.alpha = 1;
		pauseButton.interactable = true;
		FindObjectOfType<SFXGlobal> ().PlayWhip ();
		GetComponent<RopeScript> ().enabled = true;
		cameraFollow = true;
		Collider[] cols = GetComponents<Collider>();
		foreach (Collider c in cols) {
			c.enabled = true;
		}

		Invoke ("ShowInstruction", 2);

	}

	void ShowInstruction()
	{
		animateInstruction = true;

		// The instructions blink for five seconds and are then destroyed.
		Invoke ("HideInstruction", 5);
	}

	void HideInstruction()
	{
		animateInstruction = false;
		Destroy(instruction1);
		Destroy(instruction2);
	}

	void OnMouseDown()
	{
		dragRocket = true;
	}

	void OnMouseUp()
	{
		dragRocket = false;
	}

	void OnCollisionEnter(Collision other)
	{
		// Triggers and bodies tagged Player or Bubble are ignored; the colliders go off first so
		// that no second contact repeats the death.
		if (!other.gameObject.GetComponent<Collider> ().isTrigger && other.gameObject.tag != "Player" && other.gameObject.tag != "Bubble") {
			Collider[] cols = GetComponents<Collider> ();
			foreach (Collider c in cols) {
				c.enabled = false;
			}
			killRocket ();
		}
	}

	/// <summary>
	/// Ends the game: hides pause, spawns every explosion prefab, frees the skeleton from the rope,
	/// shows Restart, locks player control and sets both game-over flags. The three named rocket
	/// pieces are unparented, made physical and given DeathBlowUp before the Rocket object is
	/// destroyed.
	/// </summary>
	public void killRocket()
	{
		pauseButton.alpha = 0;
		pauseButton.interactable = false;
		foreach (GameObject c in explosionParticle) {
			Instantiate (c, transform.position, Quaternion.identity);
		}

		FindObjectOfType<RopeScript> ().DestroyRope ();
		GameObject.Find ("Skeleton").transform.parent = GameObject.Find ("Player").transform;
		panel.SetActive (true);
		CanvasGroup cg = GameObject.Find ("Restart").GetComponent<CanvasGroup> ();
		cg.interactable = true;
		cg.alpha = 1;
		FindObjectOfType<PlayerController> ().isControlLocked = true;
		FindObjectOfType<ScoreCard> ().gameOver = true;
		FindObjectOfType<GameSystem> ().gameOver = true;

		GameObject right = GameObject.Find ("RocketRight");
		GameObject left = GameObject.Find ("RocketLeft");
		GameObject top = GameObject.Find ("RocketTop");

		right.transform.SetParent (null);
		left.transform.SetParent (null);
		top.transform.SetParent (null);

		right.GetComponent<Rigidbody> ().isKinematic = false;
		left.GetComponent<Rigidbody> ().isKinematic = false;
		top.GetComponent<Rigidbody> ().isKinematic = false;

		right.GetComponent<Collider> ().enabled = true;
		left.GetComponent<Collider> ().enabled = true;
		top.GetComponent<Collider> ().enabled = true;

		right.AddComponent<DeathBlowUp> ();
		left.AddComponent<DeathBlowUp> ();
		top.AddComponent<DeathBlowUp> ();

		Destroy (GameObject.Find ("Rocket"));
	}

	/// <summary>
	/// The camera resumes three seconds after this call.
	/// </summary>
	public void BossKilled()
	{
		Invoke ("MoveAgain", 3);
	}

	void MoveAgain()
	{
		cameraFollow = true;
		stopMovement = false;
		bossAlive = false;
	}

	void LoadNextLevel()
	{
		GameSystem.gameLevel = 3;
		GameSystem.bonusScore += FindObjectOfType<PlayerController> ().bonusScore;
		// Adds 530 to the carried height, then hands off to a fade and to a LoadScene set up for
		// scene 3.
		GameSystem.heightScore += 530;

		GameObject hider = GameObject.Find ("Hider");
		hider.GetComponent<Image> ().color = new Color (1, 1, 1, 0);
		FadeIn fade = hider.AddComponent<FadeIn> ();
		fade.fadeWait = 0;
		fade.fadeSpeed = 1;
		LoadScene sceneLoader = hider.AddComponent<LoadScene>();
		sceneLoader.SetUp (3, "Third");
	}
		
}
