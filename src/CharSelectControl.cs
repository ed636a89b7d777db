/*
 * Drives a horizontally dragged strip of character thumbnails and reads the chosen character from
 * how far the strip is offset. Each frame, Update runs ControlCheck, which either follows the drag
 * or snaps the strip to a slot and sets charSelected. When that index changes, Update rewrites the
 * name, description and unlock text and shows one fitting element: the chosen banner, the select
 * button, the video button or the buy button. It also swaps the 3D preview: the old one is flung
 * as a ragdoll, and the new one stays limp until StartAnimation turns its animator on. The shared
 * Characters object holds the saved choice and unlock state, and PlayVideo, BuyCharacter and
 * SelectChar write to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class CharSelectControl : MonoBehaviour {

	private bool buttonDown = false;
	private float startPos;

	private float maxX;
	private float minX;

	public GameObject[] thumbNails;
	public GameObject[] characterObjects;
	/// <summary>
	/// charNames, charDescs, charDets and charPurchaseIDs are read with the same index as
	/// thumbNails and characterObjects, so each needs an entry for every index the strip can reach.
	/// </summary>
	public string[] charNames = {"Hen", "Rooster", "Spacey the Space Chicken", "Chicky", "Baby Cow", "Golden Goose"};
	private string[] charDescs = {"Just  an  ordinary  Hen  trying  to  accomplish  an  extraordinary  feat.", "If  you  like  to  start  your  day  with  an  ear  piercing  crow,  then  Rooster  is  your  guy.",
							"This  chicken  is  a  seasoned  professional.  After  reaching  space,  she  was  bestowed  her  own  custom  chicken  space  suit.",
							"It's  hard  for  a  baby  to  compete  in  an  adult  competition.  If  you  somehow  think  this  game  is  too easy,  use  Chicky.",
							"Baby  Cow  is  big  and  heavy  but  is  allowed  to  compete  because  she  is  able  to  squeeze  into  the  cannon.",
							"Show  off  to  your  friends  with  the  golden  goose,  who  occassionally  lays  golden  eggs."};
	private GameObject currentCharacter;
	private GameObject oldCharacter;
	private string[] charDets = {"", "UNLOCK:  Watch  1  Video", "UNLOCK:  Get  to  space  with  any  chicken", "UNLOCK:  In-App Purchase", "UNLOCK:  In-App Purchase", "UNLOCK:  In-App Purchase"};
	/// <summary>
	/// Read only for characters whose unlock type is Characters.Buy, where the entry becomes the
	/// IAPButton product id.
	/// </summary>
	private string[] charPurchaseIDs = {"", "", "", "chicky", "baby_cow", "golden_goose"};
	/// <summary>
	/// Start replaces charSelected with the saved index before the first Update. newSelected also
	/// starts true, so the first Update fills the panel even if the indices already match.
	/// </summary>
	public int charSelected = 100;
	private int currentChar = 100;
	/// <summary>
	/// Seconds since the last preview swap. StartAnimation checks it so that an Invoke left over
	/// from an earlier swap does nothing when a newer swap happened within 2.4 seconds.
	/// </summary>
	private float awakeTime;

	private Text charName;
	private Text charDesc;
	private Text charDet;

	private bool newSelected = true;

	private Characters characters;
	private CanvasGroup lockedWindow;
	private CanvasGroup selectButton;
	private CanvasGroup buyButton;
	private CanvasGroup videoButton;
	private CanvasGroup currentWindow;

	private int moveSize;
	private RectTransform rect;

	private void Start () {
		// Find ui elements
		rect = GetComponent<RectTransform>();
		// One slot width: the Hen thumbnail's width times the canvas scale factor, so mouse-pixel
		// drag distances line up with thumbnail spacing.
		moveSize = (int)(GameObject.Find("Hen").GetComponent<RectTransform>().sizeDelta.x * GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor);
		characters = FindObjectOfType<Characters>();

		// Find control values
		maxX = (int)rect.position.x;
		// Slot i sits at maxX - i*moveSize. With 6 thumbnails and moveSize 200, minX is maxX -
		// 1000.
		minX = (int)rect.position.x - ((moveSize * (thumbNails.Length - 1)));

		// The strip starts offset to the saved slot, so the snapping code keeps that character
		// selected.
		int saved = characters.GetSavedCharacter();
		int chosen = saved * moveSize;
		rect.position = new Vector3(rect.position.x - chosen, rect.position.y, rect.position.z);
		charSelected = saved;

		charName = GameObject.Find("CharName").GetComponent<Text>();
		charDesc = GameObject.Find("CharDesc").GetComponent<Text>();
		charDet = GameObject.Find("CharDet").GetComponent<Text>();

		// Every panel element starts hidden and non-interactive until Update decides which one
		// applies.
		lockedWindow = GameObject.Find("Locked").GetComponent<CanvasGroup>();
		lockedWindow.alpha = 0.0f;
		lockedWindow.interactable = false;
		selectButton = GameObject.Find("Selector").GetComponent<CanvasGroup>();
		selectButton.alpha = 0.0f;
		selectButton.interactable = false;
		buyButton = GameObject.Find("Buy").GetComponent<CanvasGroup>();
		buyButton.alpha = 0.0f;
		buyButton.interactable = false;
		videoButton = GameObject.Find("Video").GetComponent<CanvasGroup>();
		videoButton.alpha = 0.0f;
		videoButton.interactable = false;
		currentWindow = GameObject.Find("Chosen").GetComponent<CanvasGroup>();
		currentWindow.alpha = 0.0f;
		currentWindow.interactable = false;
	}

	private void Update () {
		awakeTime += Time.deltaTime;
		ControlCheck();

		// Character selected changed
		if(currentChar != charSelected) {
			currentChar = charSelected;
			newSelected = true;
		}

		// Update character info
		if(newSelected) {
			// Update text
			charName.text = charNames[currentChar];
			charDesc.text = charDescs[currentChar];
			charDet.text = charDets[currentChar];

			// Check unlock
			bool unlocked = characters.IsCharacterUnlocked(currentChar);
			// Everything is hidden first, and then exactly one branch turns one element back on.
			// The saved character gets the chosen banner, other unlocked characters get the select
			// button, and locked ones get the video or buy button that matches
			// Characters.UnlockType.
			lockedWindow.alpha = 0.0f;
			lockedWindow.interactable = false;
			selectButton.alpha = 0.0f;
			selectButton.interactable = false;
			selectButton.blocksRaycasts = false;
			buyButton.alpha = 0.0f;
			buyButton.interactable = false;
			buyButton.blocksRaycasts = false;
			videoButton.alpha = 0.0f;
			videoButton.interactable = false;
			videoButton.blocksRaycasts = false;
			currentWindow.alpha = 0.0f;
			currentWindow.interactable = false;
			if(characters.GetSavedCharacter() == currentChar) {
				currentWindow.alpha = 1.0f;
			} else {
				if(unlocked) {
					lockedWindow.alpha = 0.0f;
					selectButton.alpha = 1.0f;
					selectButton.interactable = true;
					selectButton.blocksRaycasts = true;
				} else {
					lockedWindow.alpha = 1.0f;
					int type = Characters.UnlockType[currentChar];
					if(type == Characters.Video) {
						videoButton.alpha = 1.0f;
						videoButton.interactable = true;
						videoButton.blocksRaycasts = true;
					} else if(type == Characters.Buy) {
						buyButton.alpha = 1.0f;
						buyButton.interactable = true;
						buyButton.blocksRaycasts = true;
						// The one buy button is relabelled with the price and given the shown
						// character's product id, so it serves every purchasable character.
						buyButton.GetComponentInChildren<Text>().text = "Buy For $" + Characters.Cost[currentChar];
						buyButton.GetComponentInChildren<IAPButton>().productId = charPurchaseIDs[currentChar];
						Debug.Log("PurchaseID for Character: " + buyButton.GetComponentInChildren<IAPButton>().productId);
					}
				}
			}

			// Reset easing
			newSelected = false;

			// Show character
			if(currentCharacter) {
				// Only the outgoing preview is flung. Its rigidbodies get gravity, its animator
				// stops, and every body gets velocity (4, 4, 0) or (-4, 4, 0), chosen at random.
				// It is destroyed 3 seconds later.
				awakeTime = 0.0f;
				oldCharacter = currentCharacter;
				SetSkeletonKinematic(false, oldCharacter.GetComponentInChildren<Rigidbody>().transform);
				oldCharacter.GetComponent<Animator>().enabled = false;

				// Apply  force  on  Character
				int direction = 1;
				if(Random.Range(0, 2) > 0) {
					direction = -1;
				}
				Transform[] trans = oldCharacter.GetComponentsInChildren<Transform>();
				foreach(Transform tran in trans) {
					Rigidbody rigid;
					if(rigid = tran.GetComponent<Rigidbody>()) {
						rigid.velocity = new Vector3(4.0f * direction, 4.0f, 0.0f);
					}
				}
				Destroy(oldCharacter, 3.0f);
			}
			Vector3 pos = new Vector3(10.75f, -2.2f, -4.37598f);
			Vector3 rot = new Vector3(0.0f, 270.0f, 7.139f);
			// The new preview spawns under PlayerHolder at a fixed pose, also as a limp ragdoll.
			// Its PlayerController is removed, and StartAnimation is scheduled 2.5 seconds later.
			currentCharacter = Instantiate(characterObjects[charSelected], pos, Quaternion.identity, GameObject.Find("PlayerHolder").transform);
			currentCharacter.transform.rotation = Quaternion.Euler(currentCharacter.transform.rotation.eulerAngles + rot);
			currentCharacter.GetComponent<Animator>().enabled = false;
			SetSkeletonKinematic(false, currentCharacter.GetComponentInChildren<Rigidbody>().transform);
			Destroy(currentCharacter.GetComponent<PlayerController>());
			currentCharacter.AddComponent<RagdollHelper>();
			currentCharacter.AddComponent<ChickenAnimator>();
			Invoke("StartAnimation", 2.5f);
		}
	}

	private void StartAnimation () {
		// Skipped if awakeTime shows that a newer swap happened since this call was scheduled;
		// that swap's own Invoke runs later. Otherwise the skeleton goes kinematic and the
		// animator takes over.
		if(awakeTime > 2.4f) {
			SetSkeletonKinematic(true, currentCharacter.GetComponentInChildren<Rigidbody>().transform);
			Animator childAnim = currentCharacter.GetComponent<Animator>();
			childAnim.enabled = true;
			currentCharacter.GetComponent<RagdollHelper>().ragdolled = false;
			currentCharacter.GetComponent<ChickenAnimator>().startAnim = true;
		}
	}

	/// <summary>
	/// Recurses through trans and all its descendants. Kinematic bodies ignore gravity, and
	/// non-kinematic ones fall.
	/// </summary>
	private void SetSkeletonKinematic (bool isKinematic, Transform trans) {
		Rigidbody rigid;
		if(rigid = trans.GetComponent<Rigidbody>()) {
			rigid.isKinematic = isKinematic;
			rigid.useGravity = !isKinematic;
		}
		foreach(Transform tran in trans) {
			SetSkeletonKinematic(isKinematic, tran);
		}
	}

	private void ControlCheck () {
		// Set position according to drag
		if(buttonDown) {
			// Stop moving
			if(Input.GetMouseButtonUp(0)) {
				buttonDown = false;
			} else {
				// Movement is measured from the previous frame's pointer x, not from the press
				// point, so startPos is re-based every frame.
				float movement = Input.mousePosition.x - startPos;
				startPos = Input.mousePosition.x;

				Vector3 tPos = rect.position;
				float movTo = tPos.x + movement;

				// Clamp bounds
				if(movTo >= maxX) {
					movTo = maxX;
				} else if(movTo <= minX) {
					movTo = minX;
				}

				rect.position = new Vector3(movTo, tPos.y, tPos.z);
			}
		}
		// Adjust to fit one character perfectly
		else {
			// num is how many slots the strip sits left of maxX. For example, an offset of 250
			// with moveSize 200 gives num 1.25 and rounded 1.
			float xPos = rect.position.x;
			float x = maxX - xPos;
			float num = x/moveSize;
			int rounded = Mathf.RoundToInt(num);

			// If  not  centered  on  a  character  position
			if(num != rounded) {
				float speed = Time.deltaTime * 100;
				float xTo = xPos;
				float diff = num - rounded;
				if(num > rounded) {
					if((diff > 0 && diff < 0.2f) || (diff < 0 && diff > -0.8f)) {
						xTo = maxX - (moveSize * rounded);
					} else {
						xTo += speed;
					}
				} else {
					if((diff > 0 && diff < 0.2f) || (diff < 0 && diff > -0.8f)) {
						xTo = maxX - (moveSize * rounded);
					} else {
						xTo -= speed;
					}
				}

				rect.position = new Vector3(xTo, rect.position.y, rect.position.z);
			}
			// Centered on a character position
			else {
				// Reset  the  size  of  thumbnails
				foreach(GameObject thumb in thumbNails) {
					thumb.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				}

				// Increase the thumbnail
				charSelected = Mathf.RoundToInt(((rect.position.x - maxX) * -1) / moveSize);
				thumbNails[charSelected].transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
			}
		}
	}

	/// <summary>
	/// Starts a drag and records the pointer x that ControlCheck measures movement from. The drag
	/// ends when the left button is released.
	/// </summary>
	public void OnMouseDown () {
		// Grab control
		if(Input.GetMouseButtonDown(0) && !buttonDown) {
			buttonDown = true;
			startPos = Input.mousePosition.x;
		}
	}

	/// <summary>
	/// Asks Characters to run the video unlock for the character on screen, then plays the pop
	/// sound.
	/// </summary>
	public void PlayVideo () {
		characters.PlayVideoUnlock(currentChar);

		// Sound
		GameObject.Find("PopSound").GetComponent<AudioSource>().Play();
	}

	/// <summary>
	/// Marks the shown character unlocked and sets newSelected, so the next Update rebuilds the
	/// panel and offers the select button instead of buy.
	/// </summary>
	public void BuyCharacter () {
		characters.SetPlayerUnlocked(currentChar, true);
		newSelected = true;
	}

	/// <summary>
	/// Saves the shown character and puts the panel straight into the chosen-banner state that
	/// Update shows for the saved character.
	/// </summary>
	public void SelectChar () {
		// Save character selected
		characters.SetSavedCharacter(currentChar);

		lockedWindow.alpha = 0.0f;
		lockedWindow.interactable = false;
		selectButton.alpha = 0.0f;
		selectButton.interactable = false;
		selectButton.blocksRaycasts = false;
		buyButton.alpha = 0.0f;
		buyButton.interactable = false;
		buyButton.blocksRaycasts = false;
		videoButton.alpha = 0.0f;
		videoButton.interactable = false;
		videoButton.blocksRaycasts = false;
		currentWindow.alpha = 1.0f;
		currentWindow.interactable = false;
		GameObject.Find("PopSound").GetComponent<AudioSource>().Play();
	}
}
