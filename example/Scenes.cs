// The scenes, built as the Unity editor would hold them: the objects the scripts look up by name,
// the prefabs wired into their public fields, and the UI buttons wired to the public handlers.
// Art and sound are blank placeholders.
using System;
using TalroDor;
using TalroDor.social;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The scene builders run in a fixed order. Level creates Canvas, UserInterface and Enemies by
/// name, and the later steps of LevelOne, Second and Third look these objects up with
/// GameObject.Find, so those lookups must come after the Level call.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program loads BuildOrder[0] at start, so the title screen comes first. Each name must match
	/// a name given to RegisterScene below.
	/// </summary>
	public static readonly string[] BuildOrder = { "TitleScreen", "Tutorial", "First", "Second", "Third" };

	/// <summary>
	/// Tutorial and First share LevelOne and differ only in GameSystem.tutorial.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("TitleScreen", TitleScreen);
		Host.RegisterScene("Tutorial", () => LevelOne(true));
		Host.RegisterScene("First", () => LevelOne(false));
		Host.RegisterScene("Second", Second);
		Host.RegisterScene("Third", Third);
	}

	/// <summary>
	/// One blank clip shared by every scene and every audio field, so each sound call has a clip to
	/// play.
	/// </summary>
	static readonly AudioClip Sound = new AudioClip { name = "blank" };

	/// <summary>
	/// With worldPositionStays false, x, y and z are offsets from the parent; a null parent makes a
	/// root object. For example, Make("Score", canvas, 270, 900, ui: true) puts the object 270, 900
	/// inside the canvas.
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, bool ui = false)
	{
		GameObject g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Add runs set right after AddComponent, before it returns. It returns the component, so calls
	/// chain, and .gameObject leads back to the object for the next Add.
	/// </summary>
	static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
	{
		T c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// After Host.Prefab builds the object, each AudioSource on it gets the blank clip.
	/// </summary>
	static GameObject Prefab(string name, params Type[] types)
	{
		GameObject g = Host.Prefab(name, types);
		foreach (AudioSource a in g.GetComponents<AudioSource>())
			a.clip = Sound;
		return g;
	}

	/// <summary>
	/// A particle effect is a prefab holding only a ParticleSystem.
	/// </summary>
	static GameObject Effect(string name) => Prefab(name, typeof(ParticleSystem));

	/// <summary>
	/// Second shares one flash between the rocket's explosion and the invader's blowUp.
	/// </summary>
	static GameObject Flash()
	{
		GameObject g = Prefab("Flash", typeof(Light), typeof(QuickFlash));
		g.GetComponent<Light>().intensity = 3;
		return g;
	}

	static GameObject Bubble(string name, Transform parent, float x, float y)
	{
		// With a null parent the result is a prefab and x and y go unused. Otherwise it is a scene
		// object at x, y under the parent.
		GameObject g = parent == null ? Prefab(name) : Make(name, parent, x, y);
		g.tag = "Bubble";
		g.Add<Bubble>();
		// Gravity is off so the bubble stays where it is placed; the rigidbody lets Bubble's
		// OnCollisionEnter see the Player.
		g.Add<Rigidbody>(r => r.useGravity = false);
		g.Add<SphereCollider>();
		g.Add<PlayImpact>();
		return g;
	}

	static void Button(Transform parent, string name, Action onClick, float y = 0)
	{
		// Every button sits at x 270, and only its y varies.
		Make(name, parent, 270, y, ui: true).Add<Button>(b => b.onClick.AddListener(() => onClick()));
	}

	static void LeaderboardButton(Transform parent)
	{
		// The label under the button carries both the Text and the SetText that writes to it.
		GameObject board = Make("LeaderboardButton", parent, ui: true);
		board.Add<Button>();
		board.Add<OpenLeaderboard>();
		Make("LeaderboardLabel", board.transform, ui: true).Add<Text>().gameObject.Add<SetText>();
	}

	/// <summary>The menu handler the scene's buttons call, with the sound it plays.</summary>
	static ReplayButton Menu() => Make("UserInterface", null).Add<AudioSource>().gameObject.Add<ReplayButton>(r => r.buttonSound = Sound);

	/// <summary>The full-screen image that fades the scene in, and that scene changes fade out with.</summary>
	static void Hider(Transform canvas) => Make("Hider", canvas, ui: true).Add<Image>().gameObject.Add<FadeOut>(f => f.fadeSpeed = 1);

	/// <summary>
	/// Pause Panel and Restart are made with alpha 0 and interactable off.
	/// </summary>
	static CanvasGroup Group(Transform parent, string name, float alpha = 1, bool interactable = true)
	{
		return Make(name, parent, ui: true).Add<CanvasGroup>(g => { g.alpha = alpha; g.interactable = interactable; });
	}

	/// <summary>The six characters by number, each a root with PlayerController over a Skeleton body.</summary>
	static GameObject[] CharacterPrefabs()
	{
		// These three prefabs are made once and shared by all six characters.
		GameObject bubble = Bubble("Bubble", null, 0, 0);
		GameObject firebird = Prefab("FireBird", typeof(FireBird), typeof(ParticleSystem));
		GameObject egg = Prefab("Egg", typeof(Egg), typeof(Rigidbody), typeof(SphereCollider));
		string[] names = { "Hen", "Rooster", "Spacey", "Chicky", "BabyCow", "GoldenGoose" };
		GameObject[] prefabs = new GameObject[names.Length];
		// Names follow the Characters numbering, so Characters.BabyCow (4) is "BabyCow" and
		// Characters.GoldGoose (5) is "GoldenGoose".
		for (int i = 0; i < names.Length; i++) {
			GameObject root = Prefab(names[i], typeof(AudioSource), typeof(Animator));
			GameObject skeleton = Make("Skeleton", root.transform);
			// The Player tag goes on the skeleton, not the root, because BeeController and Bubble
			// check this tag on whatever they collide with, and the skeleton holds the body and
			// collider.
			skeleton.tag = "Player";
			skeleton.Add<Rigidbody>(r => r.mass = 20);
			skeleton.Add<SphereCollider>();
			skeleton.Add<MeshRenderer>();
			// The bones where the horn's weight stops for these two models.
			if (i == Characters.BabyCow)
				Make("Tail", skeleton.transform, 0, -0.5f).Add<MeshRenderer>();
			if (i == Characters.GoldGoose) {
				Make("Neck1", skeleton.transform, 0, 0.5f).Add<MeshRenderer>();
				// The Golden Goose reuses the root's AudioSource and the shared egg prefab.
				root.Add<GoldenGoose>(g => { g.egg = egg; g.myAudio = root.GetComponent<AudioSource>(); g.myClip = Sound; });
			}
			root.Add<PlayerController>(p => {
				p.playerSkeleton = skeleton;
				// Both fields point to the same skeleton object.
				p.playerSpine = skeleton;
				p.bubble = bubble;
				p.firebird = firebird;
				p.characterSounds = new[] { Sound };
			});
			prefabs[i] = root;
		}
		return prefabs;
	}

	static Camera MainCamera(float y, bool bottom)
	{
		// The camera sits at z -10, so the Bottom child, offset 10 in z, lands at world z 0 and 6
		// units below the camera.
		GameObject cam = Make("Main Camera", null, 0, y, -10);
		if (bottom)
			Make("Bottom", cam.transform, 0, -6, 10).Add<BoxCollider>(c => c.enabled = false);
		// The background colour has alpha 0; show prints it as camera.backgroundColor.
		return cam.Add<Camera>(c => c.backgroundColor = new Color(0.295f, 0.49f, 0.843f, 0f));
	}

	/// <summary>What every level holds: characters, sounds, the score, pause, fade and menu handling.</summary>
	static GameSystem Level(float cameraY, bool bottom, Action<GameSystem> set)
	{
		MainCamera(cameraY, bottom);
		Make("Characters", null).Add<Characters>(c => c.characterObjects = CharacterPrefabs());
		Make("SFX", null).Add<AudioSource>().gameObject.Add<SFXGlobal>(s => s.fart = s.whip = s.cameraFlash = s.clang = s.impact = s.smack = Sound);
		// The caller's set runs inside Add, so the level's prefab fields are filled as the
		// GameSystem is created.
		GameSystem system = Make("GameSystem", null).Add<GameSystem>(set);
		// The menu handler is made before the canvas so MenuButton can bind menu.LoadMenu.
		ReplayButton menu = Menu();
		Transform canvas = Make("Canvas", null, ui: true).Add<Canvas>().transform;
		Make("Score", canvas, 270, 900, ui: true).Add<Text>(t => t.text = "0");
		Transform pause = Group(canvas, "Pause Panel", 0, false).transform;
		Button(pause, "PauseButton", system.PauseGame, 920);
		Button(canvas, "MenuButton", menu.LoadMenu, 40);
		// Hider is added after the other canvas children, so the fade image is drawn over them.
		Hider(canvas);
		// PlayerHolder and Enemies start empty; Third finds Enemies by name to hold its Cherub and
		// Bibles.
		Make("PlayerHolder", null);
		Make("Enemies", null);
		return system;
	}

	static void TitleScreen()
	{
		MainCamera(0, false);
		// This one array is shared by Characters and the picker, so thumbnail i and character i
		// are the same character.
		GameObject[] characters = CharacterPrefabs();
		Make("Characters", null).Add<Characters>(c => c.characterObjects = characters);
		Make("PlayerHolder", null);
		Make("PopSound", null).Add<AudioSource>();
		ReplayButton menu = Menu();
		Make("LeaderboardInit", null).Add<LeaderboardInit>(l => l.leaderboardIds = new LEADERBOARDIDS { LEADERBOARDID = "title_best" });

		// The title canvas alone is scaled by 1.5.
		Transform canvas = Make("Canvas", null, ui: true).Add<Canvas>(c => c.scaleFactor = 1.5f).transform;
		GameObject strip = Make("Strip", canvas, 270, 600, ui: true);
		GameObject[] thumbs = new GameObject[characters.Length];
		for (int i = 0; i < thumbs.Length; i++) {
			// Each thumbnail is named after its character and placed 300 units apart, so thumbnail
			// 2 is at x 600.
			thumbs[i] = Make(characters[i].name, strip.transform, 300 * i, 0, ui: true);
			((RectTransform)thumbs[i].transform).sizeDelta = new Vector2(200, 200);
		}
		// The picker is created before Selector and Video so their buttons can bind its SelectChar
		// and PlayVideo.
		CharSelectControl picker = strip.Add<CharSelectControl>(c => { c.thumbNails = thumbs; c.characterObjects = characters; });
		foreach (string text in new[] { "CharName", "CharDesc", "CharDet" })
			Make(text, canvas, ui: true).Add<Text>();
		Group(canvas, "Locked");
		Group(canvas, "Selector").gameObject.Add<Button>(b => b.onClick.AddListener(picker.SelectChar));
		Group(canvas, "Video").gameObject.Add<Button>(b => b.onClick.AddListener(picker.PlayVideo));
		GameObject buy = Group(canvas, "Buy").gameObject;
		buy.Add<Button>();
		// The purchased product is ignored; any completed purchase calls BuyCharacter.
		buy.Add<IAPButton>(p => p.onPurchaseComplete.AddListener(product => picker.BuyCharacter()));
		Make("BuyText", buy.transform, ui: true).Add<Text>();
		GameObject chosen = Group(canvas, "Chosen").gameObject;
		Make("ChosenEmote", chosen.transform, ui: true).Add<EmoteEffect>(e => { e.rotateRange = 10; e.rotateSpeed = 40; });

		Button(canvas, "Play", menu.ReloadStart, 300);
		Button(canvas, "TutorialButton", menu.LoadTutorial, 240);
		Make("ReloadButton", canvas, ui: true).Add<Button>().gameObject.Add<ReloadScene>();
		GameObject removeAds = Make("RemoveAds", canvas, ui: true);
		removeAds.Add<Button>();
		// A completed remove_ads purchase calls the menu's disableAds.
		removeAds.Add<IAPButton>(p => { p.productId = "remove_ads"; p.onPurchaseComplete.AddListener(product => menu.disableAds()); });
		LeaderboardButton(canvas);
		OpenMoreGames more = Make("MoreGames", canvas, ui: true).Add<OpenMoreGames>();
		more.gameObject.Add<Button>(b => b.onClick.AddListener(more.OnClicked));
		Hider(canvas);
	}

	static void LevelOne(bool tutorial)
	{
		// The drone's sphere is a trigger.
		GameObject drone = Prefab("Drone", typeof(DroneController), typeof(AudioSource), typeof(SphereCollider));
		drone.GetComponent<SphereCollider>().isTrigger = true;
		Transform chunks = Make("Chunks", drone.transform).transform;
		chunks.gameObject.Add<Animator>(a => a.AddState("hit", new DroneHitAnim()));
		// i - 1.5 puts Chunk1 at x -0.5 and Chunk2 at x 0.5.
		for (int i = 1; i <= 2; i++)
			Make("Chunk" + i, chunks, i - 1.5f).Add<Rigidbody>().gameObject.Add<BoxCollider>();
		Make("DroneLight", drone.transform).Add<Light>();
		DroneController dc = drone.GetComponent<DroneController>();
		dc.smokeEffect = Effect("Smoke");
		dc.explodeEffect = Flash();

		GameObject goose = Prefab("Goose", typeof(GooseController), typeof(AudioSource), typeof(Animator), typeof(BoxCollider));
		goose.Add<Rigidbody>(r => r.useGravity = false);
		goose.GetComponent<GooseController>().dieSound = Sound;
		GameObject bee = Prefab("Bee", typeof(BeeController), typeof(SphereCollider));
		bee.Add<Rigidbody>(r => r.useGravity = false);
		GameObject vortex = Prefab("Vortex", typeof(RotateME));
		vortex.GetComponent<RotateME>().rotateZ = 90;
		for (int i = 1; i <= 2; i++)
			Make("VortexSwirl" + i, vortex.transform).Add<ParticleSystem>();

		// First, Tutorial and every other level use camera y 4.98. Only LevelOne gets no Bottom
		// collider.
		Level(4.98f, false, s => {
			s.tutorial = tutorial;
			s.beePrefab = bee;
			s.goosePrefab = goose;
			s.dronePrefab = drone;
			s.vortex = vortex;
		});
		foreach (string container in new[] { "Bees", "Geese", "Drone" })
			Make(container, null);
		// The cannon sits 1 unit up and is tilted -107 degrees about x.
		GameObject cannon = Make("cannon", null, 0, 1, 0);
		cannon.transform.localRotation = Quaternion.Euler(-107, 0, 0);
		GameObject launcher = Make("CannonLauncher", cannon.transform);
		launcher.Add<BoxCollider>();
		launcher.Add<Animator>();
		Make("CannonPop1", cannon.transform).Add<ParticleSystem>().gameObject.Add<AudioSource>();
		Make("CannonPop2", cannon.transform).Add<ParticleSystem>();
		// Each cloud's y is 3 plus its z, so the clouds sit at y 2, 5 and 8.
		foreach (float z in new[] { -1f, 2f, 5f })
			Make("Cloud", null, 2, 3 + z, z).Add<Cloud>();
		// Both walls are placed the same way; only the GameBounds flag tells left from right.
		Make("LeftWall", null, 0, 400).Add<GameBounds>(b => b.leftBounds = true).gameObject.Add<BoxCollider>().gameObject.Add<PlayImpact>();
		Make("RightWall", null, 0, 400).Add<GameBounds>(b => b.rightBounds = true).gameObject.Add<BoxCollider>().gameObject.Add<PlayImpact>();
		// This finds the Canvas that Level made above.
		Transform canvas = GameObject.Find("Canvas").transform;
		Make("TapText", canvas, 270, 500, ui: true).Add<Text>(t => t.text = "Hold to aim, let go to fire").gameObject
			.Add<PulseText>(p => { p.max = 40; p.min = 30; p.speed = 10; });
		// FadeOutCanvas waits 2 before fading the intro group.
		Group(canvas, "Intro").gameObject.Add<FadeOutCanvas>(f => { f.fadeWait = 2; f.fadeSpeed = 1; });
	}

	static void Second()
	{
		// This single flash is given to both the rocket and the invader.
		GameObject flash = Flash();
		// The rocket comes first, so its Awake sets level 2 before GameSystem's Awake reads it.
		GameObject rocket = Make("Rocket", null, 0, 2);
		// The rocket is turned 180 degrees about y.
		rocket.transform.rotation = Quaternion.Euler(0, 180, 0);
		rocket.Add<Rigidbody>(r => r.useGravity = false);
		// The rocket's collider and RopeScript both start disabled.
		rocket.Add<BoxCollider>(c => c.enabled = false);
		rocket.Add<LineRenderer>();
		rocket.Add<RopeScript>(r => r.enabled = false);
		rocket.Add<RocketController>(r => r.explosionParticle = new[] { flash });
		// The three pieces start kinematic with disabled colliders.
		foreach (string piece in new[] { "RocketRight", "RocketLeft", "RocketTop" })
			Make(piece, rocket.transform).Add<Rigidbody>(r => r.isKinematic = true).gameObject.Add<BoxCollider>(c => c.enabled = false);
		Make("Trail", rocket.transform, 0, -1).Add<ParticleSystem>();

		GameObject energyBall = Prefab("EnergyBall", typeof(AudioSource), typeof(SphereCollider));
		// The energy ball's sphere starts disabled, and its body is kinematic and gravity-free.
		energyBall.GetComponent<SphereCollider>().enabled = false;
		energyBall.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
		energyBall.Add<EnergyBall>(e => { e.shockEffect = Effect("Shock"); e.shootSound = Sound; e.myAudio = energyBall.GetComponent<AudioSource>(); });
		GameObject invader = Prefab("SpaceInvader", typeof(Animator), typeof(AudioSource), typeof(BoxCollider));
		// Invaders carry the Enemies tag.
		invader.tag = "Enemies";
		Make("Gun", invader.transform);
		invader.Add<SpaceInvader>(s => { s.energyBall = energyBall; s.blowUp = flash; s.myAudio = invader.GetComponent<AudioSource>(); s.mySounds = new[] { Sound }; });
		GameObject[] satellites = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			// The sphere is the armed blast range, so it is the collider a contact meets first.
			satellites[i] = Prefab("Satellite" + (i + 1), typeof(AudioSource), typeof(SphereCollider), typeof(BoxCollider));
			// The blast-range sphere starts disabled.
			satellites[i].GetComponent<SphereCollider>().enabled = false;
			satellites[i].Add<SatelliteController>(s => s.effect = Effect("Lightning"));
		}

		// Second and Third pass true, so their cameras get the disabled Bottom collider.
		Level(4.98f, true, s => {
			s.satellite1Prefab = satellites[0];
			s.satellite2Prefab = satellites[1];
			s.spaceInvader = invader;
		});
		foreach (string container in new[] { "Satellites", "SpaceInvaders", "Trash" })
			Make(container, null);
		Make("Instruction1", null, 0, 3).Add<SpriteRenderer>();
		Make("Instruction2", null, 0, 2).Add<TextMesh>(t => t.text = "Drag the rocket");
		// Second reports to "space_best"; the title screen uses "title_best".
		Make("LeaderboardInit", null).Add<LeaderboardInit>(l => l.leaderboardIds = new LEADERBOARDIDS { LEADERBOARDID = "space_best" });

		GameObject fireball = Prefab("Fireball", typeof(ParticleSystem), typeof(AudioSource));
		fireball.Add<Fireball>(f => { f.suckerParticle = Effect("Sucker"); f.myAudio = fireball.GetComponent<AudioSource>(); f.myShoot = Sound; });
		// The boss sits at y 499, and its BeamCollider is 3 below it at 496, a trigger that starts
		// disabled.
		GameObject boss = Make("Boss", null, 0, 499);
		boss.Add<SaucerBeam>(b => { b.fireBall = fireball; b.trash = new[] { Prefab("Trash", typeof(Rigidbody)) }; });
		Make("BeamCollider", boss.transform, 0, -3).Add<BoxCollider>(c => { c.isTrigger = true; c.enabled = false; }).gameObject
			.Add<BeamCollider>(b => { b.explosionParticle = Effect("Explosion"); b.electricParticle = Effect("Electric"); b.deadShip = Prefab("DeadShip", typeof(Rigidbody)); });
		// Background bubbles in the boss's pull.
		Transform bubbles = Make("Bubbles", null).transform;
		// The bubbles alternate between x -1 and 1 and rise 0.5 each from 494, so the sixth is at
		// 496.5, all below the boss.
		for (int i = 0; i < 6; i++)
			Bubble("Bubble", bubbles, i % 2 == 0 ? -1 : 1, 494 + i * 0.5f);

		Transform canvas = GameObject.Find("Canvas").transform;
		// The restart group starts hidden and non-interactive; ScoreCard on TotalScore writes the
		// total at game over.
		Transform restart = Group(canvas, "Restart", 0, false).transform;
		// This finds the ReplayButton that Menu made inside Level.
		ReplayButton menu = GameObject.Find("UserInterface").GetComponent<ReplayButton>();
		Make("TotalScore", restart, 270, 600, ui: true).Add<Text>().gameObject.Add<ScoreCard>();
		Button(restart, "RestartButton", menu.ReloadStart, 400);
		FacebookController share = Make("ShareButton", restart, ui: true).Add<FacebookController>();
		// The share button is bound to the FacebookController on its own object.
		share.gameObject.Add<Button>(b => b.onClick.AddListener(share.ClickShare));
		LeaderboardButton(restart);
		Make("PostScoreButton", restart, ui: true).Add<Button>().gameObject.Add<PostScore>();
	}

	static void Third()
	{
		// The horn cherub's body is kinematic and gravity-free.
		GameObject hornCherub = Prefab("HornCherub", typeof(Animator), typeof(AudioSource), typeof(SphereCollider));
		hornCherub.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
		GameObject horn = Make("Horn", hornCherub.transform, 0.5f);
		horn.Add<Rigidbody>(r => r.isKinematic = true);
		horn.Add<BoxCollider>(c => c.enabled = false);
		GameObject blast = Make("HornBlast", horn.transform);
		// The blast particles are stopped as soon as they are created.
		blast.Add<ParticleSystem>().Stop();
		// The projectile gets three separate weight effects.
		blast.Add<HornCherbProjectile>(p => p.particleEffect = new[] { Effect("Weight1"), Effect("Weight2"), Effect("Weight3") });
		GameObject[] hornHair = { Make("Hair1", hornCherub.transform), Make("Hair2", hornCherub.transform) };
		hornCherub.Add<HornCherub>(h => { h.particles = new[] { blast }; h.horn = horn; h.hair = hornHair; h.dieSound = h.shootSound = new[] { Sound }; });

		GameObject bowCherub = Prefab("BowCherub", typeof(Animator), typeof(AudioSource), typeof(SphereCollider));
		bowCherub.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
		GameObject arrow = Make("Arrow", bowCherub.transform, 0.5f);
		arrow.Add<Arrow>();
		arrow.Add<BoxCollider>();
		GameObject[] bowHair = { Make("Hair1", bowCherub.transform), Make("Hair2", bowCherub.transform) };
		bowCherub.Add<BowCherub>(b => { b.arrow = arrow; b.hair = bowHair; b.dieSound = new[] { Sound }; b.shootSound = Sound; });

		// GodHand's beam prefab is its own object, apart from the LightBeam placed in the scene
		// below.
		GameObject beam = Prefab("LightBeam", typeof(LightBeam));
		Level(4.98f, true, s => {
			s.hornCherubPrefab = hornCherub;
			s.bowCherubPrefab = bowCherub;
		});
		// This finds the Enemies object that Level created.
		Make("Cherub", GameObject.Find("Enemies").transform);
		Make("LightBeam", null, 0, 4).Add<LightBeam>();
		// GodHand sits at y 656 and z -0.5 and gets a sprite named flick.
		Make("GodHand", null, 0, 656, -0.5f).Add<SpriteRenderer>().gameObject.Add<GodHand>(g => { g.beam = beam; g.flick = new Sprite { name = "flick" }; });

		Transform canvas = GameObject.Find("Canvas").transform;
		Text[] words = new Text[3];
		string[] texts = { "NO", "ANIMALS", "ALLOWED" };
		for (int i = 0; i < 3; i++)
			words[i] = Make("Text" + texts[i], canvas, 270, 700 - 60 * i, ui: true).Add<Text>(t => { t.text = texts[i]; t.enabled = false; });
		GameObject gate = Make("HeavenGate", null, 0, 12);
		gate.Add<Animator>();
		gate.Add<HeavenStart>(h => {
			h.textNO = words[0];
			h.textANIMALS = words[1];
			h.textALLOWED = words[2];
			h.slamSound = h.noAnimalsSound = Sound;
			// The gate's AudioSource is added inside the HeavenStart set, and HeavenStart keeps
			// it.
			h.myAudio = gate.Add<AudioSource>();
			// HeavenStart gets its own Bubble prefab, apart from the characters' bubble.
			h.bubble = Bubble("Bubble", null, 0, 0);
		});

		// One flame prefab, with Sparks as a child, is shared by all three Bibles.
		GameObject flame = Prefab("HolyFlame", typeof(ParticleSystem));
		Make("Sparks", flame.transform).Add<ParticleSystem>();
		// The Bibles are kinematic and sit under Enemies at y 60, 200 and 400.
		foreach (float y in new[] { 60f, 200f, 400f }) {
			GameObject bible = Make("Bible", GameObject.Find("Enemies").transform, 0, y);
			bible.Add<Rigidbody>(r => r.isKinematic = true);
			bible.Add<BoxCollider>();
			bible.Add<Bible>(b => b.holyFlamePrefab = flame);
		}
	}
}
