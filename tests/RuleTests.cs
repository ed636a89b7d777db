// The rules the jobs rest on: their branches and the paths where they refuse.
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class RuleTests
{
	/// <summary>
	/// With the start at 10:00, a last play 4 minutes on gives no ad and keeps the window. At 12
	/// minutes an ad plays and the window restarts. At 90 minutes no ad plays, but the window still
	/// restarts.
	/// </summary>
	[Theory]
	[InlineData("10:04:00", false, false)]
	[InlineData("10:12:00", true, true)]
	[InlineData("11:30:00", false, true)]
	public void AdTiming_PlaysFromFiveToSixtyMinutes_OverAnHourRestartsTheWindow(string last, bool ad, bool windowRestarted)
	{
		Game.Fresh();
		PlayerPrefs.SetString("GameStart", "12/13/2026 10:00:00");
		PlayerPrefs.SetString("GameLast", "12/13/2026 " + last);
		Game.Do("load First", "run 0.1");
		Assert.Equal(ad, Game.Output.ToString().Contains("[ads] showing"));
		Assert.Equal(windowRestarted, PlayerPrefs.GetString("GameStart") != "12/13/2026 10:00:00");
	}

	[Fact]
	public void RemoveAds_AnUnpaidClickKeepsAds_OnlyAPaidPurchaseStopsThem()
	{
		Game.Fresh();
		// Clicking RemoveAds without paying leaves the AdsDisabled key unset. After a paid
		// purchase, the twelve-minute stamps that would play an ad play none.
		Game.Do("load TitleScreen", "click RemoveAds");
		Assert.False(PlayerPrefs.HasKey("AdsDisabled"));
		Game.Get<IAPButton>("RemoveAds").CompletePaidPurchaseForTest();
		PlayerPrefs.SetString("GameStart", "12/13/2026 10:00:00");
		PlayerPrefs.SetString("GameLast", "12/13/2026 10:12:00");
		Game.Do("load First", "run 0.1");
		Assert.DoesNotContain("[ads]", Game.Output.ToString());
	}

	[Fact]
	public void VideoUnlock_UnlocksRoosterOnlyOnceTheAdHasFinished()
	{
		Game.Fresh();
		Game.Do("load TitleScreen", "run 0.1", "press 270 600 Strip", "move -30 600", "release", "run 0.1");
		Assert.Equal("Rooster", Game.Text("CharName"));
		// Dragged one slot left, the picker shows Rooster, number 1. Video unlocks it only a frame
		// later, when the ad ends, and the Selector click before that leaves the saved pick at 0.
		Game.Do("click Selector", "click Video");
		Characters characters = Object.FindObjectOfType<Characters>();
		Assert.False(characters.IsCharacterUnlocked(1));
		Game.Do("run 0.02");
		Assert.True(characters.IsCharacterUnlocked(1));
		Assert.Equal(0, PlayerPrefs.GetInt("Character"));
	}

	/// <summary>
	/// From x 270, a release at 210 is a 60-pixel drag, nearer the start, so Hen stays. A release
	/// at 70 is 200 pixels, nearer the next 300-pixel slot, so Rooster shows. A release at -3000
	/// stops at the strip's last slot, Golden Goose.
	/// </summary>
	[Theory]
	[InlineData(210, "Hen")]
	[InlineData(70, "Rooster")]
	[InlineData(-3000, "Golden Goose")]
	public void Picker_SnapsToTheNearestSlot_WithinTheStrip(float releaseX, string shown)
	{
		Game.Fresh();
		Game.Do("load TitleScreen", "run 0.1", "press 270 600 Strip", $"move {releaseX} 600", "release", "run 2");
		Assert.Equal(shown, Game.Text("CharName"));
		// Wherever the strip ends, its distance from x 270 is a whole number of 300-pixel slots.
		Assert.Equal(0f, (270 - ((RectTransform)Game.Find("Strip").transform).position.x) % 300f);
	}

	[Fact]
	public void MaxLevel_OnlyRises()
	{
		Game.Fresh();
		PlayerPrefs.SetInt("MaxLevel", 2);
		// Second would store 1, but a stored 2 is not lowered.
		Game.Do("load Second");
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel"));
	}

	[Fact]
	public void BabyCow_SitsInItsOwnPose_AndFiresAtEighty()
	{
		Game.Fresh();
		// Baby Cow sits turned by Euler (180, -90, -90) and fires at 80, twice the 40 seen for the
		// saved pick of 0.
		PlayerPrefs.SetInt("Character", Characters.BabyCow);
		Game.Do("load First", "run 0.1");
		Assert.Equal(Quaternion.Euler(180, -90, -90).eulerAngles, Game.Find("Player").transform.localRotation.eulerAngles);
		Game.Do("press 270 960", "release");
		Assert.Equal(80f, Game.Skeleton.GetComponent<Rigidbody>().velocity.magnitude, 2);
	}

	[Fact]
	public void HeightBands_DarkenTheSkyAbove700_SwitchGravityAt775_AndBack()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.1", "press 270 960", "release");
		GameSystem system = Object.FindObjectOfType<GameSystem>();
		// Made kinematic, the skeleton stays where it is put, so each height band can be set
		// directly.
		Game.Skeleton.GetComponent<Rigidbody>().isKinematic = true;
		Game.Skeleton.position = new Vector3(0, 730, 0);
		Game.Do("run 0.02");
		Assert.Equal(1, system.level);
		// At 730 the sky's blue drops by 0.3, from 0.843 to 0.543. At 780 the level becomes 3 with
		// zero gravity, and back at 600 it returns to 1 with gravity -9.5.
		Assert.Equal(0.843f - 0.3f, Game.Get<Camera>("Main Camera").backgroundColor.b, 2);
		Game.Skeleton.position = new Vector3(0, 780, 0);
		Game.Do("run 0.02");
		Assert.Equal(3, system.level);
		Assert.Equal(Vector3.zero, Physics.gravity);
		Game.Skeleton.position = new Vector3(0, 600, 0);
		Game.Do("run 0.02");
		Assert.Equal(1, system.level);
		Assert.Equal(-9.5f, Physics.gravity.y);
	}

	[Fact]
	public void Bees_LeavingPastTheFarBoundAreReplaced()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.1");
		GameObject bee = Game.Find("Bee(Clone)");
		// A bee is destroyed within 5 s, and a frame later the count is back at 30.
		Assert.True(Game.RunUntil(() => !bee, 5));
		Game.Do("run 0.02");
		Assert.Equal(30, Game.Count<BeeController>());
	}

	[Fact]
	public void GoldenGoose_LaysAnEggForFiftyAfterTwentySeconds()
	{
		// Seed 3 fixes the random draws. No egg is laid in the first 20 s, and the one laid within
		// 120 s more gives the player 50.
		Game.Fresh(seed: 3);
		PlayerPrefs.SetInt("Character", Characters.GoldGoose);
		Game.Do("load First", "run 20");
		Assert.Equal(0, Game.Count<Egg>());
		Assert.True(Game.RunUntil(() => Game.Count<Egg>() > 0, 120));
		Assert.Equal(50, Game.Player.bonusScore);
	}

	[Fact]
	public void Drone_FlashesOnlyWithinRangeOfThePlayer()
	{
		Game.Fresh();
		Game.Do("load First", "run 0.1");
		// After 6 s the spawned drone's light is off. With the player moved to y 14 the light
		// reaches 100 within 4 s.
		Object.FindObjectOfType<GameSystem>().SpawnDrone();
		Game.Do("run 6");
		Light light = Game.Get<Light>("DroneLight");
		Assert.Equal(0f, light.intensity);
		Game.Skeleton.position = new Vector3(0, 14, 0);
		Assert.True(Game.RunUntil(() => light.intensity == 100f, 4));
	}

	[Fact]
	public void Pause_NotAfterGameOver()
	{
		Game.Fresh();
		// Once the rocket has crashed, pause opens no popup.
		Game.Do("load Second", "run 9.5", "hit Rocket Bottom", "pause");
		Assert.Null(MNPopup.Current);
	}

	[Fact]
	public void HornWeight_EndsTenSecondsAfterTheLastHit()
	{
		Game.Fresh();
		// Blasts land at 4.5 s and 9.5 s. 9.9 s after the second the force is still on, though the
		// first blast's ten seconds ended at 14.5 s, and by 10.1 s it is gone.
		Game.Do("load Third", "run 4.5", "particles HornBlast 2", "run 5", "particles HornBlast 1", "run 9.9");
		Assert.Equal(1, Game.Count<ConstantForce>());
		Game.Do("run 0.2");
		Assert.Equal(0, Game.Count<ConstantForce>());
	}

	[Fact]
	public void PassedCherub_GoesWithoutScore()
	{
		Game.Fresh();
		Game.Do("load Third", "run 4.5");
		HornCherub cherub = Object.FindObjectOfType<HornCherub>();
		Game.Skeleton.GetComponent<Rigidbody>().isKinematic = true;
		// Placed 21 above the cherub, the player has passed it, so the cherub dies and no bonus is
		// given.
		Game.Skeleton.position = cherub.transform.position + new Vector3(0, 21, 0);
		Game.Do("run 0.04");
		Assert.False(cherub.isAlive);
		Assert.Equal(0, Game.Player.bonusScore);
	}

	[Fact]
	public void LevelTwo_FiveBubblesKillTheBoss_ThenTheRocketDropsAndThirdLoadsWithHeightAndBonusCarried()
	{
		Game.Fresh();
		// With the camera at 496.5, five bubble contacts with the beam kill the boss for 500, 100
		// each. Once the camera reaches 526, the rocket falls over 10 units in a second and the
		// rope is gone.
		Game.Do("load Second", "run 9.3");
		Game.Find("Main Camera").transform.position = new Vector3(0, 496.5f, -10);
		for (int hit = 0; hit < 5; hit++)
			Assert.True(Game.RunUntil(() => Host.Contact(Game.Find("BeamCollider"), Game.Find("Bubble")), 9));
		Assert.Equal(500, Game.Player.bonusScore);
		Assert.True(Game.RunUntil(() => Game.Find("Main Camera").transform.position.y >= 526, 30));
		float rocketHeight = Game.Find("Rocket").transform.position.y;
		Game.Do("run 1");
		Assert.True(Game.Find("Rocket").transform.position.y < rocketHeight - 10);
		Assert.Equal(0, Game.Count<CharacterJoint>());
		Assert.True(Game.RunUntil(() => Host.Scene == "Third", 30));
		// Third loads with height 530 and bonus 500 carried in GameSystem's statics.
		Assert.Equal(530, GameSystem.heightScore);
		Assert.Equal(500, GameSystem.bonusScore);
	}

	[Fact]
	public void LevelThree_PastSixTwentyFive_TheHandFlicksThePlayerBackToFirst()
	{
		Game.Fresh();
		// Starting from 530, the player is put at 630, above 625. The hand holds it near x 0 and y
		// 649.5 to 650, then First loads with 530 + 650 = 1180, the loop flag set and the vortex
		// present.
		GameSystem.heightScore = 530;
		Game.Do("load Third", "run 4.5");
		Game.Skeleton.position = new Vector3(1, 630, 0);
		Assert.True(Game.RunUntil(() => Game.Find("GodHand").GetComponent<GodHand>().start, 30));
		Assert.InRange(Game.Skeleton.position.y, 649.5f, 650f);
		Assert.InRange(Game.Skeleton.position.x, -0.1f, 0.1f);
		Assert.True(Game.RunUntil(() => Host.Scene == "First", 12));
		Assert.Equal(1180, GameSystem.heightScore);
		Assert.True(GameSystem.gameLoop);
		Assert.NotNull(Game.Find("Vortex(Clone)"));
	}

	[Fact]
	public void Restart_AfterALevelTwoCrash_StartsLevelOneInTheCannon()
	{
		Game.Fresh();
		// Restart after the crash loads First with the player parented to the cannon launcher.
		Game.Do("load Second", "run 9.5", "hit Rocket Bottom", "run 0.1", "click RestartButton", "run 1.1");
		Assert.Equal("First", Host.Scene);
		Assert.Same(Game.Find("CannonLauncher").transform, Game.Find("Player").transform.parent);
	}

	[Fact]
	public void LevelTwo_SatellitesBelow155_InvaderPairsAbove250_DragSteersWithinTheScreen()
	{
		Game.Fresh();
		// Second starts with one satellite and no invader. With the camera at 300, a pair of
		// invaders appears within 3.1 s and at least two energy balls within 2.1 s more.
		Game.Do("load Second", "run 9.3");
		Assert.Equal(1, Game.Count<SatelliteController>());
		Assert.Equal(0, Game.Count<SpaceInvader>());
		Game.Find("Main Camera").transform.position = new Vector3(0, 300, -10);
		Game.Do("run 3.1");
		Assert.Equal(2, Game.Count<SpaceInvader>());
		Game.Do("run 2.1");
		Assert.True(Game.Count<EnergyBall>() >= 2);

		// Dragging the rocket to the right screen edge stops it at the right bound, checked to one
		// decimal place.
		Game.Do("press 270 480 Rocket", "move 540 480", "run 1");
		GameSystem system = Object.FindObjectOfType<GameSystem>();
		Assert.Equal(system.boundsRight, Game.Find("Rocket").transform.position.x, 1);
	}

	[Fact]
	public void BossInvaders_SpawnOnlyWhereNoInvaderOnTheirSideHoldsTheLine()
	{
		Game.Fresh();
		Game.Do("load Second", "run 9.3");
		Game.Find("Main Camera").transform.position = new Vector3(0, 496.5f, -10);
		GameObject invader = Object.FindObjectOfType<GameSystem>().spaceInvader;
		// Invaders are placed at x -4 and 4, each at y 494 and 498. After 13 s the count is still
		// 4, so no boss invader was added.
		foreach (float x in new[] { -4f, 4f })
			foreach (float y in new[] { 494f, 498f })
				Object.Instantiate(invader, new Vector3(x, y, 0), Quaternion.identity, Game.Find("SpaceInvaders").transform);
		Game.Do("run 13");
		Assert.Equal(4, Game.Count<SpaceInvader>());
	}

	[Fact]
	public void Satellite_FadesItsSoundInWhenArmed_AndOutWhenDisarmed()
	{
		Game.Fresh();
		Game.Do("load Second", "run 0.02");
		SatelliteController satellite = Object.FindObjectOfType<SatelliteController>();
		SphereCollider armed = satellite.GetComponent<SphereCollider>();
		AudioSource sound = satellite.GetComponent<AudioSource>();
		// The armed collider switches on, off and on again, and half a second after each switch
		// the volume is 0.25 to two places.
		foreach (bool on in new[] { true, false, true }) {
			Assert.True(Game.RunUntil(() => armed.enabled == on, 5));
			Game.Do("run 0.5");
			Assert.Equal(0.25f, sound.volume, 2);
		}
	}

	[Fact]
	public void BowCherubs_TakeDiagonalSlotsAboveThePlayer_AnArrowSticksWhereItHits()
	{
		Game.Fresh();
		Game.Do("load Third", "run 4.5");
		Game.Skeleton.GetComponent<Rigidbody>().isKinematic = true;
		Game.Skeleton.position = new Vector3(0, 50, 0);
		Game.Do("run 0.02");
		float[] heights = System.Array.ConvertAll(Object.FindObjectsOfType<BowCherub>(), b => b.transform.position.y - 50);
		// With the player at 50, the four bow cherubs hold heights 5, 10, 15 and 20 above it, in
		// the order they are found.
		Assert.Equal(new float[] { 5, 10, 15, 20 }, heights);

		// The lowest cherub shoots once it has flown in and the player rises to its height.
		Arrow arrow = Object.FindObjectOfType<Arrow>();
		Game.Do("run 2");
		// Moved to 54 and rising at 20, the player gets the arrow collidable within 1 s, and the
		// hit makes the skeleton the arrow's parent.
		Game.Skeleton.GetComponent<Rigidbody>().velocity = new Vector3(0, 20, 0);
		Game.Skeleton.position = new Vector3(0, 54, 0);
		Assert.True(Game.RunUntil(() => arrow.collidable, 1));
		Game.Do("hit Skeleton Arrow");
		Assert.Same(Game.Skeleton, arrow.transform.parent);
		Assert.Empty(Game.Errors);
	}
}
