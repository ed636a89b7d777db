// One short test for each job the game offers, through the scenes as the example builds them.
using System.Globalization;
using System.Linq;
using TalroDor.social;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class JobTests
{
	/// <summary>
	/// Follows the picker from a saved pick through a drag to a paid unlock. A Chosen alpha of 1
	/// marks the shown character as the one in use.
	/// </summary>
	[Fact]
	public void CharacterPicker_OpensOnSaved_SnapsToNext_BuysOnlyWhenPaid()
	{
		Game.Fresh();
		PlayerPrefs.SetInt("Character", 3);
		Game.Do("load TitleScreen", "run 0.1");
		Assert.Equal("Chicky", Game.Text("CharName"));
		Assert.Equal(1f, Game.Get<CanvasGroup>("Chosen").alpha);

		// Pressing at x 270 and releasing at -30 drags the strip 300 pixels to the left, one slot
		// width, from Chicky (3) to Baby Cow (4).
		Game.Do("press 270 600 Strip", "move -30 600", "release", "run 0.1");
		Assert.Equal("Baby Cow", Game.Text("CharName"));
		Assert.Equal("Buy For $0.99", Game.Text("BuyText"));
		IAPButton buy = Game.Get<IAPButton>("Buy");
		Assert.Equal("baby_cow", buy.productId);

		// The Buy click alone unlocks nothing, so the Selector click after it cannot pick Baby
		// Cow. The saved pick moves to 4 only once the purchase completes as paid.
		Game.Do("click Buy", "run 0.1", "click Selector");
		Assert.False(Object.FindObjectOfType<Characters>().IsCharacterUnlocked(Characters.BabyCow));
		buy.CompletePaidPurchaseForTest();
		Game.Do("run 0.1", "click Selector");
		Assert.Equal(4, PlayerPrefs.GetInt("Character"));
		Assert.Equal(1f, Game.Get<CanvasGroup>("Chosen").alpha);

		// The pick opens the strip again, also where the strip sits between two pixels.
		Game.Do("load TitleScreen");
		Game.Find("Strip").transform.position += new Vector3(0.5f, 0, 0);
		Game.Do("run 0.1");
		// Baby Cow here shows that the new scene read back the saved pick of 4.
		Assert.Equal("Baby Cow", Game.Text("CharName"));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void MenuButtons_PlayLoadsFirstAfterOneSecond_OnlyTheFirstClickCounts()
	{
		Game.Fresh();
		// Play is clicked first, so the tutorial click after it is ignored. At 0.9 s the title
		// still shows and at 1.1 s First has loaded, which puts the load near one second.
		Game.Do("load TitleScreen", "click Play", "click TutorialButton", "run 0.9");
		Assert.Equal("TitleScreen", Host.Scene);
		Game.Do("run 0.2");
		Assert.Equal("First", Host.Scene);

		// MenuButton likewise waits about a second before its scene loads, and the run ends back
		// on TitleScreen.
		Game.Do("click MenuButton", "run 1.1", "click ReloadButton", "run 0.1");
		Assert.Equal("TitleScreen", Host.Scene);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void LeaderboardShareAndMoreGames_ReachTheirServices()
	{
		Game.Fresh();
		// The title is loaded twice, yet only one line reports signing in, so sign-in happens once
		// per fresh game; Fresh resets the flag that records it.
		Game.Do("load TitleScreen", "run 0.1", "load TitleScreen", "run 0.1");
		Assert.Equal("title_best", LeaderboardManager.LEADERBOARDID);
		Assert.Single(Game.Output.ToString().Split('\n'), l => l.Contains("signed in"));
		Assert.Equal("Open Leaderboard", Game.Text("LeaderboardLabel"));
		Game.Do("click MoreGames");
		Assert.Contains("[open url] http://moregames.example/", Game.Output.ToString());

		// After 9.5 s in Second, hitting the rocket's bottom ends the run. The share text carries
		// the shown total, and the posted score of 10 lands on the space_best board.
		Game.Do("load Second", "run 9.5", "hit Rocket Bottom", "run 0.1", "click ShareButton", "click PostScoreButton", "click LeaderboardButton");
		Assert.Contains($"I just got {Game.Text("TotalScore")} points", Game.Output.ToString());
		Assert.Equal(new long[] { 10 }, Social.Scores("space_best"));
		Assert.Contains("space_best: 10", Game.Output.ToString());
	}

	[Fact]
	public void LevelOneLaunch_AimsWithinSixtyDegrees_FiresAtForty_ScoreAndCameraFollow()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.1", "press 540 100");
		// A press at the bottom-right of the 540 by 960 screen asks for the widest aim, and the
		// launcher's turn stops at 60 degrees.
		Assert.Equal(60f, Game.Find("CannonLauncher").transform.localRotation.eulerAngles.y, 2);
		Game.Do("move 270 960", "release");
		// Release fires at speed 40, and the pause panel becomes visible once the run has started.
		Assert.Equal(40f, Game.Skeleton.GetComponent<Rigidbody>().velocity.magnitude, 2);
		Assert.Equal(1f, Game.Get<CanvasGroup>("Pause Panel").alpha);

		Game.Do("run 1");
		float height = Game.Skeleton.position.y;
		// The score shows the height rounded to a whole number, and the camera stays 2.5 units
		// below the player.
		Assert.Equal(Mathf.RoundToInt(height).ToString(), Game.Text("Score"));
		Assert.Equal(height - 2.5f, Game.Find("Main Camera").transform.position.y, 2);
		Assert.NotNull(Game.Find("FireBird(Clone)"));

		// A press during flight makes a bubble within one unit of the camera's height.
		Game.Do("press 270 480");
		float cameraY = Game.Find("Main Camera").transform.position.y;
		Assert.InRange(Game.Find("Bubble(Clone)").transform.position.y, cameraY - 1, cameraY + 1);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void LevelOneEnemies_BeesKeptAtThirty_GooseHitScores_DroneTakesTwoHits()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.1");
		// Level one keeps 30 bees: the bee that was hit is gone and a new one takes its place.
		Assert.Equal(30, Game.Count<BeeController>());
		GameObject bee = Game.Find("Bee(Clone)");
		Game.Do("hit Skeleton Bee(Clone)", "hit Skeleton Goose(Clone)", "run 0.1");
		Assert.False(bee);
		Assert.Equal(30, Game.Count<BeeController>());
		Assert.True(Game.Find("Goose(Clone)").GetComponent<Rigidbody>().useGravity);
		// Hitting the goose turns on its gravity and gives 10 bonus points.
		Assert.Equal(10, Game.Player.bonusScore);

		float start = Time.time;
		// A drone appears no sooner than 20 s and within 50 s. Its two hits raise the bonus from
		// 10 to 35, so the drone is worth 25, and they clear the spawned flag.
		Assert.True(Game.RunUntil(() => Game.Count<DroneController>() == 1, 50));
		Assert.True(Time.time - start >= 20f);
		Game.Do("run 0.1", "hit Skeleton Drone(Clone)", "run 0.3", "hit Skeleton Drone(Clone)");
		Assert.Equal(35, Game.Player.bonusScore);
		Assert.False(Object.FindObjectOfType<GameSystem>().droneSpawned);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void VortexStart_WaitsHiddenEightSeconds_ThenLaunchesWithCarriedScore()
	{
		Game.Fresh();
		// Setting gameLoop and a carried height of 650 makes First start in the vortex rather than
		// the cannon.
		GameSystem.gameLoop = true;
		GameSystem.heightScore = 650;
		Game.Do("load First");
		// The vortex spins on about X too, past the upright.
		Object.FindObjectOfType<RotateME>().rotateX = 90;
		Game.Do("run 7.9");
		// The expected turn is 711 degrees about X and Z, that is 90 degrees a second over the 7.9
		// s run. The vortex's up axis must match it to within 0.05.
		Vector3 spun = Quaternion.Euler(711, 0, 711) * Vector3.up;
		Assert.True((spun - Game.Find("Vortex(Clone)").transform.up).magnitude < 0.05f);
		Assert.Null(Game.Find("cannon"));
		// Until 8 s the player is hidden and still. 0.2 s later it is shown and rising faster than
		// 30, with a score above the carried 650.
		Assert.All(Game.Player.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		Assert.Equal(0f, Game.Skeleton.GetComponent<Rigidbody>().velocity.magnitude);

		Game.Do("run 0.2");
		Assert.All(Game.Player.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
		Assert.True(Game.Skeleton.GetComponent<Rigidbody>().velocity.y > 30f);
		Assert.True(int.Parse(Game.Text("Score")) > 650);
		Game.Do("run 0.1");
		// One more tenth of a second and the swirl effect is gone.
		Assert.Null(Game.Find("VortexSwirl1"));
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void LevelTwo_UnlocksSpacey_TiesTheRope_CrashEndsTheRunWithTotal()
	{
		Game.Fresh();
		Game.Do("load Second", "run 0.1");
		// Reaching Second unlocks Spacey and stores MaxLevel 1; Third stores 2.
		Assert.True(Object.FindObjectOfType<Characters>().IsCharacterUnlocked(Characters.Spacey));
		Assert.Equal(1, PlayerPrefs.GetInt("MaxLevel"));
		Game.Do("run 9.2");
		// After 9.2 s the rope is tied, so more than one joint exists.
		Assert.True(Game.Count<CharacterJoint>() > 1);
		// Enabled again, the rope is built anew in place of the old one, with both ends however
		// close the player is: one joint between them and the player's own.
		RopeScript rope = Game.Get<RopeScript>("Rocket");
		rope.enabled = false;
		Game.Skeleton.position = Game.Find("Rocket").transform.position - new Vector3(0, 3, 0);
		rope.enabled = true;
		Game.Do("run 0.02");
		Assert.Equal(2, Game.Count<CharacterJoint>());
		Game.Do("run 7.1");
		Assert.Null(Game.Find("Instruction1"));

		// The total is the height plus both bonuses: 7 carried in GameSystem and 3 on the player,
		// so heightScore + 10.
		GameSystem.bonusScore = 7;
		Game.Player.bonusScore = 3;
		Game.Do("hit Rocket Bottom", "run 0.1");
		Assert.Null(Game.Find("Rocket"));
		Assert.Equal(1f, Game.Get<CanvasGroup>("Restart").alpha);
		// The crash leaves three blow-up effects, all gone 3 s later, and saves the GameLast
		// stamp.
		Assert.Equal(3, Game.Count<DeathBlowUp>());
		Assert.Equal((Game.Player.heightScore + 10).ToString(), Game.Text("TotalScore"));
		Assert.True(PlayerPrefs.HasKey("GameLast"));
		Game.Do("run 3");
		Assert.Equal(0, Game.Count<DeathBlowUp>());
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void LevelThree_GateSlams_PlayerLaunchesAtEight_CherubTouchAndBibleFlame()
	{
		Game.Fresh();
		// After 5.1 s in Third the gate is shut: the refusal text shows, no light beam is left,
		// gravity is -3 and MaxLevel is 2.
		Game.Do("load Third", "run 5.1");
		Assert.True(Game.Get<UnityEngine.UI.Text>("TextNO").enabled);
		Assert.Equal(0, Game.Count<LightBeam>());
		Assert.Equal(-3f, Physics.gravity.y);
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));

		// Touching a horn cherub gives 5.
		Game.Do("hit Skeleton HornCherub(Clone)");
		Assert.Equal(5, Game.Player.bonusScore);
		// The holy flame lets the player through the gate's bubble for 5 s; then it pops.
		Game.Do("hit Skeleton Bible", "run 1");
		GameObject bubble = Game.Find("Bubble(Clone)");
		// 1.02 s into the flame the bubble still stands. At 5.12 s, past the 5 s, the same touch
		// pops it.
		Game.Do("hit Skeleton Bubble(Clone)", "run 0.02");
		Assert.True(bubble);
		Game.Do("run 4.1", "hit Skeleton Bubble(Clone)", "run 0.02");
		Assert.False(bubble);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void Tutorial_LowGravity_NoAdNoSpawning_CannonFires()
	{
		Game.Fresh();
		// These stamps are twelve minutes apart, a gap that plays an ad in First. The tutorial
		// shows none, lowers gravity to -2 and fires at 40 straight up.
		PlayerPrefs.SetString("GameStart", "12/13/2026 10:00:00");
		PlayerPrefs.SetString("GameLast", "12/13/2026 10:12:00");
		Game.Do("load Tutorial", "run 1", "press 270 960", "release");
		Assert.Equal(-2f, Physics.gravity.y);
		Assert.DoesNotContain("[ads]", Game.Output.ToString());
		Assert.Equal(0, Game.Count<BeeController>() + Game.Count<GooseController>());
		Assert.Equal(40f, Game.Skeleton.GetComponent<Rigidbody>().velocity.y, 2);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void AdsByPlayTime_FirstLaunchStoresStart_DueAdPlaysAndRestartsTheWindow()
	{
		Game.Fresh();
		Game.Do("load First");
		// A first launch only stores the start stamp and shows no ad.
		Assert.True(PlayerPrefs.HasKey("GameStart"));
		Assert.DoesNotContain("[ads]", Game.Output.ToString());

		PlayerPrefs.SetString("GameStart", "12/13/2026 10:00:00");
		PlayerPrefs.SetString("GameLast", "12/13/2026 10:12:00");
		// A stored window twelve minutes old plays an ad, and a frame later the start stamp is
		// replaced.
		Game.Do("load First");
		Assert.Contains("[ads] showing", Game.Output.ToString());
		Game.Do("run 0.1");
		Assert.NotEqual("12/13/2026 10:00:00", PlayerPrefs.GetString("GameStart"));

		// Stamps saved before the device's culture changed still read.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo dayFirst = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		dayFirst.DateTimeFormat.ShortDatePattern = "dd.MM.yyyy";
		dayFirst.DateTimeFormat.DateSeparator = ".";
		PlayerPrefs.SetString("GameStart", "12/13/2026 10:00:00");
		try {
			// Under a day-first culture the stored start would read as month 13, so the expected
			// ad shows that the stamp must still parse.
			CultureInfo.CurrentCulture = dayFirst;
			Game.Do("load First");
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		// Splitting on the marker gives three pieces, so the ad showed twice: after the second
		// load and after the third.
		Assert.Equal(3, Game.Output.ToString().Split("[ads] showing").Length);
		Assert.Empty(Game.Errors);
	}

	[Fact]
	public void Pause_LeavingAStartedRunStopsTime_ResumeRestartsIt()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.1", "pause");
		// Before launch, pause opens no popup; after launch it opens the PAUSED popup.
		Assert.Null(MNPopup.Current);
		Game.Do("press 270 960", "release", "pause");
		Assert.Equal("PAUSED", MNPopup.Current.title);
		float height = Game.Skeleton.position.y;
		Game.Do("run 1");
		// While paused, a second of frames leaves the height unchanged. RESUME sets the time scale
		// back to 1 and the player rises again.
		Assert.Equal(height, Game.Skeleton.position.y);
		Game.Do("popup RESUME", "run 0.1");
		Assert.True(Game.Skeleton.position.y > height);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SceneEffects_CloudsDriftAndWrap_WallsOnBounds_HiderFades()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.02");
		GameSystem system = Object.FindObjectOfType<GameSystem>();
		// The right bound is 5 scaled by width over height, 5 × 540 / 960 = 2.8125, and each wall
		// sits half a unit beyond its bound.
		Assert.Equal(5f * 540 / 960, system.boundsRight, 4);
		Assert.Equal(system.boundsLeft - 0.5f, Game.Find("LeftWall").transform.position.x, 3);
		Assert.Equal(system.boundsRight + 0.5f, Game.Find("RightWall").transform.position.x, 3);
		Transform[] clouds = Object.FindObjectsOfType<Cloud>().Select(c => c.transform).ToArray();
		Game.Do("run 1");
		// Nearer clouds drift faster: one unit, half and a quarter a second.
		Assert.Equal(2f - 0.02f * 51, clouds[0].position.x, 3);
		Assert.Equal(2f - 0.01f * 51, clouds[1].position.x, 3);
		// After a second the hider is fully transparent.
		Assert.Equal(0f, Game.Get<UnityEngine.UI.Image>("Hider").color.a);
		Game.Do("run 10.1");
		// Another 10.1 s of drift would leave the first cloud near -9.1. Expecting about 9,
		// checked to a whole unit, means it wrapped round to the other side.
		Assert.Equal(9f, clouds[0].position.x, 0);
		Assert.Empty(Game.Errors);
	}
}
