/*
 * Drives the player character across four level setups chosen by GameSystem.gameLevel. Start sets
 * up the cannon, pause panel and ragdoll physics for each level. After that, Update either aims
 * and fires the cannon or, once the player is launched, follows the ragdoll with the camera, drops
 * bubbles, plays random voice clips and tracks the best height score. isControlLocked and
 * isPlayerLaunched together decide which input branch runs each frame. Physics.gravity is global
 * and is rewritten here as the player crosses height thresholds.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour 
{
	bool isPlayerLaunched, isPlayerShooting;
	Camera gameCamera;
	public bool cameraFollow = true;
	public GameObject playerSpine, playerSkeleton, bubble, firebird;
	GameObject firebirdParticle;
	Transform skelTrans;
	bool isOnFire;
	GameSystem system;
	public AudioClip[] characterSounds;
	int characterSoundCount;
	float characterDelay;
	AudioSource sfx;
	Text UIScore;
	public bool isControlLocked;
	GameObject cannon;
	public int heightScore;
	public int bonusScore;
	Collider cannonLauncher;
	ParticleSystem cannonPop1;
	AudioSource cannonPop;
	ParticleSystem cannonPop2;
	/// <summary>
	/// Base background colour channels; UpdateCamera darkens each one by 0.01 per unit climbed
	/// above 700.
	/// </summary>
	float BGred = 0.295f;
	float BGgreen = 0.49f;
	float BGblue = 0.843f;
	CanvasGroup pauseButton;

	void Start()
	{
		system = FindObjectOfType<GameSystem>();
		gameCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		skelTrans = playerSkeleton.transform;
		characterSoundCount = characterSounds.Length;
		sfx = GetComponent<AudioSource>();
		UIScore = GameObject.Find("Score").GetComponent<Text>();

		if(GameSystem.gameLevel == 0)
		{
			// The skeleton stays kinematic inside the cannon until Fire turns its physics back on.
			SetSkeletonKinematic(true, skelTrans);
			cannonLauncher = GameObject.Find("CannonLauncher").GetComponent<Collider>();
			cannonPop1 = GameObject.Find("CannonPop1").GetComponent<ParticleSystem>();
			cannonPop = GameObject.Find("CannonPop1").GetComponent<AudioSource>();
			cannonPop2 = GameObject.Find("CannonPop2").GetComponent<ParticleSystem>();
			cannon = GameObject.Find("CannonLauncher");
		}
		else if(GameSystem.gameLevel == 1)
		{
			SetSkeletonKinematic(true, skelTrans);
			pauseButton = GameObject.Find("Pause Panel").GetComponent<CanvasGroup>();
			cannonLauncher = GameObject.Find("CannonLauncher").GetComponent<Collider>();
			cannonPop1 = GameObject.Find("CannonPop1").GetComponent<ParticleSystem>();
			cannonPop = GameObject.Find("CannonPop1").GetComponent<AudioSource>();
			cannonPop2 = GameObject.Find("CannonPop2").GetComponent<ParticleSystem>();
			cannon = GameObject.Find("CannonLauncher");
			// In looping play the player is hidden and locked for 8 seconds; VortexStart then
			// shows it, launches it and unlocks control.
			if(GameSystem.gameLoop)
			{
				isControlLocked = true;
				Invoke("VortexStart", 8f);
				Renderer[] rends = GetComponentsInChildren<Renderer>();
				foreach(Renderer rend in rends)
					rend.enabled = false;
			}
		}
		else if(GameSystem.gameLevel == 2)
		{
			// The carried bonus is read once and then deleted, so a later load of this level
			// starts without it.
			if(PlayerPrefs.HasKey("Bonus"))
			{
				bonusScore = PlayerPrefs.GetInt("Bonus");
				PlayerPrefs.DeleteKey("Bonus");
			}
			gameObject.transform.parent = null;
			Destroy(GameObject.Find("PlayerHolder"));
			// Physics is released with gravity off, so the upward force of 1250 and the torque
			// make the ragdoll drift rather than arc.
			SetSkeletonKinematic(false, skelTrans, false);
			playerSkeleton.GetComponent<Rigidbody>().AddForce(new Vector3(0f, 1250f, 0f));
			playerSkeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100f, 100f, 100f));
			isPlayerLaunched = true;
			system.gameStart = true;
			isControlLocked = true;
			// The Bottom collider is enabled after four seconds, which gives the launch time to
			// clear it.
			Invoke("StartSpaceLevel", 4f);
		}
		else if(GameSystem.gameLevel == 3)
		{
			pauseButton = GameObject.Find("Pause Panel").GetComponent<CanvasGroup>();

			gameObject.transform.parent = null;
			Destroy(GameObject.Find("PlayerHolder"));
			SetSkeletonKinematic(false, skelTrans);
			playerSkeleton.GetComponent<Rigidbody>().AddTorque(new Vector3(-100f, 100f, 100f));
			isPlayerLaunched = false;
			isControlLocked = true;
			// Positive gravity lifts the ragdoll until Update sees it reach y 8.
			Physics.gravity = new Vector3(0f, 0.75f, 0f);
		}
	}

	void StartSpaceLevel()
	{
		GameObject.Find("Bottom").GetComponent<Collider>().enabled = true;
	}

	void Update() 
	{
		//Firebird Capability Check
		if(GameSystem.gameLevel == 1)
		{
			CheckIfOnFire();
		}
		else if(GameSystem.gameLevel == 3)
		{
			float yPos = playerSkeleton.transform.position.y;
			if(!isPlayerLaunched)
			{
				// Crossing y 8 while still at or below 625 launches the player. Gravity flips to
				// -3, the light beam ends, and control and the pause panel come back.
				if(yPos >= 8f && yPos <= 625f)
				{
					isPlayerLaunched = true;
					system.gameStart = true;
					Physics.gravity = new Vector3(0f, -3f, 0f);
					FindObjectOfType<LightBeam>().end = true;
					isControlLocked = false;
					pauseButton.alpha = 1f;
					pauseButton.interactable = true;
				}
			}
			else if(yPos > 625f)
			{
				if(!isControlLocked)
				{
					// On the first frame above 625, every rigidbody is stopped, gravity is zeroed,
					// enemies are removed and GodHand is told to place its beam.
					isControlLocked = true;
					LimitPlayerSpeed(playerSkeleton.transform, 0f);
					Physics.gravity = new Vector3(0f, 0f, 0f);
					Destroy(GameObject.Find("Enemies"));
					cameraFollow = true;
					FindObjectOfType<GodHand>().placeBeam = true;
				}
				else
				{
					float xPos = playerSkeleton.transform.position.x;
					// On later frames the skeleton eases toward x 0 at 0.5 per second and y 650 at
					// 1.5 per second, snapping once within 0.05. For example, x 0.3 with deltaTime
					// 0.02 moves to 0.29.
					if(cameraFollow && (yPos < 649.5f || xPos > 0.1f || xPos < -0.1f)){
						if(xPos < -0f || xPos > 0f)
						{
							if(xPos > 0f && xPos < 0.05f || xPos < 0f && xPos > -0.05f)
								xPos = 0f;
							else{
								if(xPos > 0f)
									xPos -= Time.deltaTime * 0.5f;
								else
									xPos += Time.deltaTime * 0.5f;
							}
						}
						if(yPos < 650f || yPos > 650f){
							if(yPos > 650f && yPos < 650.05f || yPos < 650f && yPos > 649.95f)
								yPos = 650f;
							else{
								if(yPos > 650f)
									yPos -= Time.deltaTime * 1.5f;
								else
									yPos += Time.deltaTime * 1.5f;
							}
						}
						skelTrans.position = new Vector3(xPos, yPos, 0f);
						UpdateCamera(yPos);
						// The score is the rounded height plus GameSystem.heightScore. It is kept
						// only when larger, so the displayed score never drops.
						int tempScore = Mathf.RoundToInt(yPos) + GameSystem.heightScore;
						if(heightScore < tempScore)
							heightScore = tempScore;
						UIScore.text = heightScore.ToString();
					}
					else{
						// Once the skeleton is centred, the camera climbs 1.5 per second; adding
						// 2.5 cancels the 2.5 that UpdateCamera subtracts. At 652.95 the camera is
						// pinned at 653, this component disables itself and GodHand starts.
						cameraFollow = false;
						if(gameCamera.transform.position.y < 652.95f){
							float tempCam = Time.deltaTime * 1.5f;
							float temp = gameCamera.transform.position.y + tempCam;
							UpdateCamera(temp + 2.5f);
						}
						else{
							UpdateCamera(655.5f);
							this.enabled = false;
							FindObjectOfType<GodHand>().start = true;
						}
					}
				}
			}
		}

		if(!isControlLocked)
		{
			if(isPlayerLaunched)
			{
				//Sfx
				characterDelay += Time.deltaTime;
				// Five seconds after the last clip, each frame has a 1-in-80 chance of playing a
				// clip. The delay resets only when a clip actually plays.
				if(characterDelay > 5f && Random.Range(0f, 80f) < 1f)
				{
					if(characterSoundCount > 0)
					{
						// The rounded float becomes the clip index; with 3 clips, Range(0, 2)
						// rounds to 0, 1 or 2.
						int randA = Mathf.RoundToInt(Random.Range(0f, (float)(characterSoundCount - 1)));
						sfx.PlayOneShot(characterSounds[randA]);
						characterDelay = 0f;
					}
				}
				//Camera Follow
				float yPos = skelTrans.position.y;
				//Player Left Mouse Click: Let Loose Bubbles
				if(Input.GetMouseButtonDown(0))
				{
					DropBubble();
				}
				if(cameraFollow)
					UpdateCamera(yPos);
				// Altitude bands drive system.level and gravity. Going above 775 from level 1
				// passes through 2 to 3 in one frame, with gravity zeroed. Falling below 775 from
				// level 3 drops to 2 and then to 1, restoring gravity to -9.5.
				if(system)
				{
					if(system.level == 1)
					{
						if(yPos > 700f)
							system.level = 2;
					}
					else if(system.level == 2)
					{
						if(yPos < 700)
							system.level = 1;
					}
					else if(system.level == 3)
					{
						if(yPos < 775)
							system.level = 2;
					}
					
					if(yPos > 775f && system.level == 2)
					{
						Physics.gravity = new Vector3(0f, 0f, 0f);
						system.level = 3;
					}
					else if(yPos > 700f && system.level == 1)
					{
						system.level = 2;
					}
					else if(yPos < 775.00f && system.level == 2)
					{
						Physics.gravity = new Vector3(0f, -9.5f, 0f);
						system.level = 1;
					}
				}
				
				// Same best-height rule as the level 3 branch: round, add the carried height
				// score, keep the maximum.
				int tempScore = Mathf.RoundToInt(yPos) + GameSystem.heightScore;
				if(heightScore < tempScore)
					heightScore = tempScore;
				UIScore.text = heightScore.ToString();

				//Debug for w + s
				if (Input.GetKeyDown (KeyCode.W)) {
					skelTrans.position += new Vector3 (transform.position.x, transform.position.y + 20f, transform.position.z);
				}
				if (Input.GetKeyDown (KeyCode.S)) {
					skelTrans.position -= new Vector3 (transform.position.x, transform.position.y + 20f, transform.position.z);
				}
			}
			else
			{
				//Player Left Mouse Click: Shoot!
				if(Input.GetMouseButtonDown(0))
				{
					// Holding the button aims the cannon every frame; releasing it fires.
					isPlayerShooting = true;
				}
				if(Input.GetMouseButtonUp(0))
				{
					isPlayerShooting = false;
					Fire();
				}
				if(isPlayerShooting)
				{
					PlayerShoot();
				}
			}
		}
	}

	/// <summary>
	/// Places the camera 2.5 below the given height, clamped to 4.98..795, and moves it only when
	/// the height exceeds 5. For example, 100 gives a camera y of 97.5.
	/// </summary>
	void UpdateCamera(float playerYpos)
	{
		//Camera Follow
		if(playerYpos > 5f)
		{
			float temp = playerYpos - 2.5f;
			if(temp < 4.98f)
			{
				temp = 4.98f;
			}
			else if(temp > 795f)
			{
				temp = 795f;
			}
			//Camera Follow
			gameCamera.transform.position = new Vector3(0f, temp, -10f);
		}

		//BG Update
		if(GameSystem.gameLevel == 1)
		{
			if(playerYpos > 700f)
			{
				// On level 1, the channels are darkened above 700. At height 720 the offset is 20,
				// giving red 0.095, green 0.29 and blue 0.643 with alpha 0.
				float tempYPos = Mathf.RoundToInt(playerYpos) - 700;
				float red = BGred - tempYPos/100;
				float green = BGgreen - tempYPos/100;
				float blue = BGblue - tempYPos/100;
				Color col = new Color(red, green, blue, 0f);
				gameCamera.backgroundColor = col;
			}
		}
	}

	void CheckIfOnFire()
	{
		// A speed above 30 spawns one firebird effect and a speed below 30 destroys it. isOnFire
		// prevents duplicates; at exactly 30 nothing changes.
		if(isOnFire)
		{
			if(playerSkeleton.GetComponent<Rigidbody>().velocity.magnitude < 30f)
			{
				Destroy(firebirdParticle);
				isOnFire = false;
			}
		}
		
		if(!isOnFire)
		{
			if(playerSkeleton.GetComponent<Rigidbody>().velocity.magnitude > 30f)
			{
				firebirdParticle = Instantiate(firebird, transform.position, Quaternion.Euler(-90f, 0f, 0f)) as GameObject;
				isOnFire = true;
			}
		}
	}

	void DropBubble()
	{
		// The bubble spawns at the cursor's world x and y, with z flattened to 0.
		GameObject bubble1 = Instantiate(bubble) as GameObject;
		//Spawns at the mouse position
		Vector3 temp = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		bubble1.transform.position = new Vector3(temp.x, temp.y, 0f);
	}

	void PlayerShoot()
	{
		Vector3 penis = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		penis -= transform.position;
		// Atan2(x, y) measures the angle from straight up, so a cursor directly above gives 0 and
		// one to the right gives a positive value. The result is clamped to ±60 degrees and
		// applied as the cannon's Y rotation.
		float angle = Mathf.Atan2(penis.x, penis.y);
		angle *= Mathf.Rad2Deg;
		if(angle > 60f)
			angle = 60f;
		else if(angle < -60f)
			angle = -60f;
		cannon.transform.localRotation = Quaternion.Euler(0f, angle, 0f);
	}

	void Fire()
	{
		// The cannon collider is off for 0.2 seconds while the skeleton leaves it.
		cannonLauncher.enabled = false;
		Invoke("EnableCannonCollider", 0.2f);
		SetSkeletonKinematic(false, GameObject.Find("Skeleton").transform);
		transform.SetParent(null);
		cannonPop1.Play();
		cannonPop.Play();
		cannonPop2.Play();
		cannon.GetComponent<Animator>().SetBool("shoot", true);
		// Launch speed is 40 along the player's up direction, doubled to 80 for BabyCow when a
		// Characters object exists.
		Vector3 launchVel = transform.up*40f;
		Rigidbody spineRB = playerSpine.GetComponent<Rigidbody>();
		if(FindObjectOfType<Characters>())
		{
			if(FindObjectOfType<Characters>().GetSavedCharacter() == Characters.BabyCow)
			{
				launchVel *= 2f;
			}
		}
		spineRB.velocity = launchVel;
		spineRB.useGravity = true;
		isPlayerLaunched = true;
		system.gameStart = true;
		// Level 0 never looks up pauseButton, so only other levels reveal it.
		if(GameSystem.gameLevel != 0)
		{
			pauseButton.alpha = 1f;
			pauseButton.interactable = true;
		}
	}

	void EnableCannonCollider()
	{
		cannonLauncher.enabled = true;
	}

	/// <summary>
	/// Runs by Invoke in looping level 1 and launches like Fire but without cannon effects, at 80
	/// for BabyCow and 40 otherwise. The vortex particles stop emitting and each gets a
	/// ParticleOneShot.
	/// </summary>
	void VortexStart()
	{
		FindObjectOfType<SFXGlobal>().PlayFart();
		SetSkeletonKinematic(false, GameObject.Find("Skeleton").transform);
		transform.SetParent(null);
		float addVelocity;
		if(FindObjectOfType<Characters>().GetSavedCharacter() == Characters.BabyCow)
			addVelocity = 80f;
		else
			addVelocity = 40f;
		Vector3 launchVel = transform.up*addVelocity;
		Rigidbody spineRB = playerSpine.GetComponent<Rigidbody>();
		spineRB.velocity = launchVel;
		spineRB.useGravity = true;
		isPlayerLaunched = true;
		system.gameStart = true;
		Renderer[] rends = GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in rends)
			rend.enabled = true;
		GameObject vortex = GameObject.Find("Vortex(Clone)");
		ParticleSystem[] particles = vortex.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particle in particles)
		{
			particle.Stop(true);
			particle.gameObject.AddComponent<ParticleOneShot>();
		}
		isControlLocked = false;
	}

	/// <summary>
	/// Moves the skeleton to y 1.5 and turns off spine gravity. isPlayerLaunched clears only after
	/// 0.25 seconds via Reset2, so launched-mode input still runs in between.
	/// </summary>
	public void Reset()
	{
		playerSpine.GetComponent<Rigidbody>().useGravity = false;
		playerSkeleton.transform.position = new Vector3(0f, 1.5f, -0f);
		Invoke("Reset2", 0.25f);
	}

	void Reset2()
	{
		isPlayerLaunched = false;
	}

	/// <summary>
	/// Recurses through the whole hierarchy, setting isKinematic and useGravity on every Rigidbody
	/// found; gravityOn defaults to true.
	/// </summary>
	public void SetSkeletonKinematic(bool isKinematic, Transform trans, bool gravityOn = true)
	{
		Rigidbody rb;
		if(rb = trans.GetComponent<Rigidbody>())
		{
			rb.isKinematic = isKinematic;
			rb.useGravity = gravityOn;
		}

		foreach(Transform child in trans)
		{
			SetSkeletonKinematic(isKinematic, child, gravityOn);
		}
	}

	/// <summary>
	/// Every Rigidbody in the hierarchy receives the root skeleton's velocity clamped to maxVel,
	/// not its own; with 0, everything stops.
	/// </summary>
	void LimitPlayerSpeed(Transform trans, float maxVel = 0.5f)
	{
		Rigidbody rb;
		if(rb = trans.GetComponent<Rigidbody>())
			rb.velocity = Vector3.ClampMagnitude(playerSkeleton.GetComponent<Rigidbody>().velocity, maxVel);

		foreach(Transform child in trans)
		{
			LimitPlayerSpeed(child, maxVel);
		}
	}
}
