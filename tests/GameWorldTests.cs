using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Level complete, tutorial, tracks, traffic, chase rules, cameras, services and the debug view of the game scenes, run through the host's commands, and the rules they rest on.
public class GameWorldTests : GameTest
{
	string StartRun(string scene)
	{
		return Load(scene) + Run(StartBeginnerRun);
	}

	// Places the player's active controller at Z (the physics moves it on from there).
	static void MoveTo(float z)
	{
		// Moves the controller in use, not the Player object.
		Transform t = GameObject.Find("Player").GetComponent<Player>().activeController.transform;
		t.position = new Vector3(t.position.x, t.position.y, z);
	}

	bool Active(string path)
	{
		return Run("show " + path).Contains(": active");
	}

	// The number a label shows.
	int Label(string path)
	{
		// The sign is allowed for negative counts. A label with no number leaves the group empty,
		// and int.Parse throws.
		return int.Parse(Regex.Match(Run("show " + path), "text=\"(-?\\d+)\"").Groups[1].Value);
	}

	// The speed the active controller starts each stretch from (chase mode raises it).
	static float BaseSpeed()
	{
		return GameObject.Find("Player").GetComponent<Player>().activeController._baseVelocity;
	}

	[Fact]
	public void TrackEndShowsLevelCompleteAndItsButtonsLoadTheListedLevels()
	{
		// Set once before the loop, so every completion panel shows these 80 coins.
		DB.setIntForKey(80, "KEY_FOR_NO_OF_TOKEN_COINS");
		// the main menu before the first level and after the last
		foreach (var (scene, button, level) in new[] { ("1.2_Normal_Subway", "Next", "1.3_Normal_Sewer"), ("1.2_Normal_Subway", "Retry", "1.2_Normal_Subway"),
			("1.2_Normal_Subway", "Prev", "1.1_Normal_NewYork"), ("1.1_Normal_NewYork", "Prev", "0_NewUI"), ("1.4_Normal_Harbor", "Next", "0_NewUI") })
		{
			StartRun(scene);
			// Far enough that the next second reaches the track end.
			MoveTo(1100f);
			Assert.Contains("GAME_ENDED", Run("wait 1"));
			Assert.Contains("inactive", Run("show PanelHUD"));
			Assert.Contains(": active", Run("show PanelLevelComplete"));
			Assert.Contains("text=\"80\"", Run("show PanelLevelComplete/LblCoins"));
			Assert.Contains("text=\"0\"", Run("show PanelLevelComplete/LblTime"));
			string stars = Run("tree PanelLevelComplete/Stars");
			// Three stars on, the fourth and fifth off.
			Assert.Contains("Star3\n", stars);
			Assert.Contains("Star4 (off)\n  Star5 (off)", stars);
			Run("click PanelLevelComplete/" + button, "frames 10");
			Assert.Equal(level, Application.loadedLevelName);
			Assert.False(Active("PanelLevelComplete")); // a new game of it
			// Only a level opens on its difficulty choice; the main menu does not.
			Assert.Equal(level != "0_NewUI", Active("PanelDifficulty"));
		}
	}

	[Fact]
	public void TutorialPickupsPauseTheFirstGameAndShowTheirPart()
	{
		Assert.Contains("TrackPath_Tutorial\n", Run("load 3.2_EndlessMode", "frames 2", "tree EndlessPathManager"));
		string output = Run(StartBeginnerRun) + Run("wait 3");
		// 22 on a first launch, against the 20 of later launches checked in the last test.
		Assert.Contains("text=\"22\"", Run("show Center/LblMarkerTime")); // the marker timer holds
		string[][] parts = { new[] { "GoldTutorial", "BottomLeft" }, new[] { "MagnetTutorial", "BottomRightMag" },
			new[] { "BoostTutorial", "BottomRightBoost" }, new[] { "KamigemTutorial", "BottomRightGem" } };
		foreach (string[] part in parts)
		{
			Assert.Contains(part[0] + "\nMESSAGE RECEIVEDGameMessage.GAME_TUTORIAL", output);
			float z = PositionOf("Player/PlaneController").z;
			Run("wait 1");
			Assert.Equal(z, PositionOf("Player/PlaneController").z); // paused
			string panel = Run("tree TutorialPanel");
			Assert.Contains("\n  " + part[1] + "\n", panel);
			// Six parts in the panel: only the one named is on.
			Assert.Equal(5, Regex.Matches(panel, @"^  \w+ \(off\)$", RegexOptions.Multiline).Count);
			// The gem part is closed with Skip; the others are closed with their own Press button.
			Assert.Contains("GAME_RESUMED", Run(part[0] == "KamigemTutorial" ? "click TutorialPanel/Skip" : "click TutorialPanel/" + part[1] + "/Press"));
			Assert.Contains("inactive", Run("show TutorialPanel"));
			output = Run("wait 3");
		}
		Assert.Contains("KEY_FOR_LAUNCH_FIRST_TIME = 0", Run("prefs KEY_FOR_LAUNCH_FIRST_TIME"));
		Assert.DoesNotContain("Tutorial", Run("show GameLogic"));
	}

	[Fact]
	public void TracksAreCutIntoSectorsOrPlacedAsPathsAndBlocksAhead()
	{
		SavedAfterFirstGame();
		Assert.Contains("Building run-time track with 12 sectors", StartRun(NormalLevel));
		Assert.Equal(12, Regex.Matches(Run("tree RuntimeTrack"), @"^  Sector\d+$", RegexOptions.Multiline).Count);
		Assert.DoesNotContain("Building_", Run("tree Track"));
		Assert.True(Active("Sector0/Building_0_L"));
		Assert.False(Active("Sector5/Building_500_L"));

		StartRun(ChaseLevel);
		Assert.True(Active("TrackPath_First"));
		Assert.False(Active("TrackPath_Tutorial"));
		Assert.Equal(0f, PositionOf("TrackPath_First").z);
		Run("wait 1");
		// the camera passed the start: one of the blocks behind moved ahead of the first block
		string ahead = PositionOf("ChaseBlock1").z == 600f ? "ChaseBlock1" : "ChaseBlock2";
		string other = ahead == "ChaseBlock1" ? "ChaseBlock2" : "ChaseBlock1";
		Assert.Equal(-600f, PositionOf(other).z);
		MoveTo(830f);
		Run("wait 1");
		string[] random = { "TrackPath_A", "TrackPath_B", "TrackPath_C" };
		// The two random paths follow the first path, 200 m apart.
		Assert.Equal(new[] { 600f, 800f }, random.Where(Active).Select(p => PositionOf(p).z).OrderBy(z => z));
		Assert.False(Active("TrackPath_First"));
		// The block behind jumps 1800 m, three block lengths, from -600 to the front.
		Assert.Equal(1200f, PositionOf(other).z);
		Run("wait 1");
		Assert.True(PositionOf(ahead + "/Content/Car").x > -14f); // its car started
		MoveTo(1250f);
		Run("frames 3");
		Assert.Equal(1800f, PositionOf(ahead).z);
		// The car is back at its start, x = -14, 300 m into the block moved to 1800.
		Assert.Equal(new Vector3(-14f, 0f, 2100f), PositionOf(ahead + "/Content/Car"));
	}

	[Fact]
	public void CarsDriveNearThePlayerASonicBoomHidesTheNearOnesAndTheBatFlies()
	{
		SavedAfterFirstGame();
		Run("load 1.1_Normal_NewYork", "frames 2", "wait 1");
		Assert.Equal(new Vector3(-8f, 6f, 260f), PositionOf("Bat")); // still until the game runs
		Run(StartBeginnerRun);
		Run("wait 1");
		Assert.NotEqual(new Vector3(-8f, 6f, 260f), PositionOf("Bat"));
		MoveTo(425f);
		Run("frames 1");
		Assert.True(Active("Car2"));
		Run("wait 1");
		Assert.True(Active("SonicBoom"));
		Assert.InRange(PositionOf("SonicBoom").z, 437f, 440f); // placed at the plane as it entered the trigger at 440
		Assert.False(Active("Car2")); // 40 m ahead: hidden
		Assert.True(Active("Car3"));  // 120 m ahead: left
		Assert.Equal(-14f, PositionOf("Car3").x); // and still until the player is within 50 m
		MoveTo(500f);
		Run("wait 1.5");
		Assert.True(Active("Car3"));
		Assert.True(PositionOf("Car3").x > -14f);
	}

	[Fact]
	public void ChaseWithTheTokensGoalDrainsTokensSpeedsUpAndCountsTime()
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_TOKEN_COINS", 100);
		PlayerPrefs.SetString("ChaseModeGoals", "Tokens");
		StartRun(ChaseLevel);
		int tokens = Label("Bottomleft/LblScore");
		Run("wait 1");
		// At one token every 0.1 s, a second takes 10, or 8 to 9 when a frame falls past the
		// boundary.
		Assert.InRange(tokens - Label("Bottomleft/LblScore"), 8, 10); // one every 0.1 s (a frame past it)
		Assert.Contains("text=\"0:01\"", Run("show BottomRight/LblTimer"));
		Run("wait 0.75");
		Assert.False(Active("TrackPath_First/FoldToken0/Mesh")); // just taken at 30 m
		Run("wait 2.5");
		Assert.False(Active("TrackPath_First/FoldToken0/Mesh"));
		Run("wait 0.5");
		Assert.True(Active("TrackPath_First/FoldToken0/Mesh")); // back 3 s after
		Run("wait 4.97");
		Assert.Equal(8f, BaseSpeed());
		Run("wait 0.4");
		// 8 × 1.25 = 10.
		Assert.Equal(10f, BaseSpeed()); // 25 % up 10 s after the start
		string end = Run("wait 3");
		Assert.Contains("Ending game...\nMESSAGE RECEIVEDGameMessage.GAME_ENDED", end);
		Assert.Equal(0, Label("PanelLevelComplete/LblCoins"));
		Assert.Equal(GameState.OUTOFTOKENS, GameObject.Find("GameLogic").GetComponent<GameLogic>().gameState);
		Run("click PanelLevelComplete/Prev", "frames 10"); // this scene is not in the panel's list: the first one
		Assert.Equal("0_NewUI", Application.loadedLevelName);
	}

	[Fact]
	public void CamerasFollowAndZoomAndTheEffectsPlay()
	{
		SavedAfterFirstGame("KEY_NO_OF_KAMIGEM", 1);
		Run("load 1.1_Normal_NewYork", "frames 2", "click Beginner");
		Assert.True(Active("IntroCamera"));
		Assert.Contains("PlayerCamera enabled=false", Run("show PlayerCamera"));
		Run("tap", "axis 0 -1"); // flown low, a ball made later lies low enough to sink
		Assert.False(Active("IntroCamera"));
		Assert.True(PositionOf("ZoomHelper").y > 15f); // zoom in from high above
		Run("wait 2.1");
		Assert.False(Active("ZoomHelper"));
		Vector3 plane = PositionOf("Player/PlaneController"), camera = PositionOf("PlayerCamera");
		Assert.InRange(plane.z - camera.z, 6f, 10f); // behind
		Assert.True(camera.y > plane.y + 1f);         // and above
		Assert.True((PositionOf("PlaneShadow") - new Vector3(plane.x, plane.y - 0.8f, plane.z)).magnitude < 0.01f);
		string gem = Run("show KamiGem");
		Run("frames 10");
		Assert.NotEqual(gem, Run("show KamiGem")); // the rotator turns it
		string lamp = string.Concat(Enumerable.Range(0, 90).Select(i => Run("frames 1", "show Lamp0")));
		Assert.Contains("Light on", lamp);
		Assert.Contains("Light off", lamp);

		Run("click BottomRight/KamiButton");
		Assert.Matches(@"scale \(1\.[1-9]", Run("show Center/LblMarkerTime")); // the marker time label zooms

		Run("wait 5", "key Space", "wait 6.2"); // a ball past the first marker (reaching it repairs the plane)
		string red = Run("show DeathEffect");
		Assert.Contains(": active", red);
		Assert.Contains("scale (3, 3, 1)", red);
		Assert.Contains("color=RGBA(255.000, 255.000, 255.000, 255.020)", red); // white as OnEnable sets it, then rising 0.1 a second
		Assert.Contains("alpha=255.12", Run("wait 1", "show DeathEffect"));
		Run("wait 4.5");
		Assert.True(PositionOf("Player/Ball/BallMesh").y < PositionOf("Player/Ball").y); // sinking
		Run("wait 11"); // the marker time runs out
		Assert.Contains("text=\"Out of time\"", Run("show DeathMessage/Label"));
	}

	[Fact]
	public void AnalyticsAdsAndTheOneCbFollowTheGame()
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_TOKEN_COINS", 80, "KEY_FOR_NO_OF_BOOST_COINS", 1, "KEY_FOR_NO_OF_MAGNET_COINS", 1, "KEY_NO_OF_KAMIGEM", 1);
		Assert.Contains("LogCustom Plane Selected", Run("load 0_NewUI", "frames 2", "click BtnPlanes"));
		string first = Run("load 1.1_Normal_NewYork", "frames 2");
		Assert.Contains("[MoPub stand-in] loadPluginsForAdUnits YOUR_MOPUB_AD_UNIT_ID\n[MoPub stand-in] requestInterstitialAd YOUR_MOPUB_AD_UNIT_ID", first);
		string played = Run(StartBeginnerRun) + Run("wait 6", "key B", "click BottomRight/MagnetButton", "key Space", "click BottomRight/KamiButton",
			"key Space", "click Bottomleft/ReviveButton", "key B", "key B", "key B"); // 3 coins: saved, picked at 55 m, marker reward
		foreach (string line in new[] { "LogLevelStart 1", "LogLevelEnd 0", "LogCustom Speed Coin Used", "LogCustom Magnet Coin Used",
			"LogCustom Kami Gem Used {Marker=1}", "LogCustom Player Revived {Tokens Remaining=8}", "LogCustom Out Of Item Upsell {Item Type=speed}" })
			Assert.Contains(line, played);
		Assert.Contains("[MoPub stand-in] showInterstitialAd", Run("click PanelPause/Resume"));

		Assert.DoesNotContain("MoPub", Load("0_NewUI") + StartRun(NormalLevel)); // set up once; the CB made first is the one kept
		Assert.Single(Regex.Matches(Run("tree /"), @"^  CB$", RegexOptions.Multiline));
		Assert.Contains("[Chartboost stand-in] showInterstitial GameOver", Run("key L", "wait 23"));
	}

	[Fact]
	public void DebugBarsAndCountsShowWhenSwitchedOnAndTheSpecialButtonsChangeLevel()
	{
		SavedAfterFirstGame();
		StartRun(NormalLevel);
		Assert.Equal("drawn in the last frame:\n  Button (700, 10, 100, 50) \"Next Level\"", Run("screen").Trim()); // switched off: only _SpecialUI
		// Read while the scene is built, so it is set before the load. It is cleared in finally so
		// later tests draw no bars.
		Environment.SetEnvironmentVariable("SHOW_INFO", "1"); // read as a game scene is built
		try { StartRun(NormalLevel); }
		finally { Environment.SetEnvironmentVariable("SHOW_INFO", null); }
		string drawn = Run("screen");
		foreach (string bar in new[] { "\"Plane: targetX=", "\"_dipAmountY=", "\"Tilt: acc.raw.x=", "\"Tilt: angleY=", "\"Active world objects = " })
			Assert.Contains(bar, drawn);
		Assert.DoesNotContain("vel forward", drawn);
		drawn = Run("key Space", "frames 1", "screen"); // the ball
		Assert.Contains("\"speed=", drawn);
		Assert.Contains("\"vel forward=", drawn);
		Assert.DoesNotContain("Plane: targetX", drawn);

		Assert.Contains("Button (700, 10, 100, 50) \"Next Level\"", drawn);
		// Inside the button's rectangle: x 700 to 800, y 10 to 60.
		Run("gui 705 20", "frames 2");
		Assert.Equal("1.2_Normal_Subway", Application.loadedLevelName);
		Run("gui 485 20", "frames 2");
		Assert.Equal("1.1_Normal_NewYork", Application.loadedLevelName);
	}

	// ---- the rules these rest on

	[Fact]
	public void SectorsShowFromAHundredMetresAheadToTwentyBehindAndGoOnAfterAPause()
	{
		SavedAfterFirstGame();
		StartRun(NormalLevel);
		Run("wait 1"); // the pause button works 3 s after the tap
		MoveTo(95f);
		Run("frames 1");
		Assert.True(Active("Sector0/Building_0_L"));
		Assert.False(Active("Sector2/Building_200_L"));
		MoveTo(125f);
		Run("frames 1");
		Assert.False(Active("Sector0/Building_0_L"));
		Assert.True(Active("Sector2/Building_200_L"));
		Run("click PanelHUD/TopRight/PauseButton");
		// Moved while paused, so only the resume can bring the sectors up to date.
		MoveTo(240f);
		Run("frames 3");
		Assert.True(Active("Sector1/Building_100_L"));  // frozen while paused
		Assert.False(Active("Sector3/Building_300_L"));
		Run("click PanelPause/Resume", "frames 2");
		Assert.False(Active("Sector1/Building_100_L")); // and going on once it runs
		Assert.True(Active("Sector3/Building_300_L"));
		Run("key R", "frames 2"); // restart: back to the first state
		Assert.True(Active("Sector0/Building_0_L"));
		Assert.False(Active("Sector3/Building_300_L"));
	}

	[Fact]
	public void EndlessPathsNeverRepeatEitherOfTheLastTwo()
	{
		SavedAfterFirstGame();
		StartRun(ChaseLevel);
		string[] paths = { "TrackPath_First", "TrackPath_A", "TrackPath_B", "TrackPath_C" };
		var placed = new System.Collections.Generic.SortedDictionary<float, string>();
		for (int step = 0; step < 40; step++)
		{
			// Each step puts the player 100 m past where the physics left it; 40 steps cover about
			// 4000 m.
			MoveTo(GameObject.Find("Player").GetComponent<Player>().position.z + 100f);
			Run("frames 2");
			foreach (string path in paths.Where(Active))
				placed[PositionOf(path).z] = path;
		}
		string[] order = placed.Values.ToArray();
		// Fewer than ten placements would make the check below too weak to mean anything.
		Assert.True(order.Length >= 10, string.Join(" ", order));
		Assert.Equal(0f, placed.Keys.First());
		// From the third placement on, each one is compared with both before it.
		for (int i = 2; i < order.Length; i++)
			Assert.True(order[i] != order[i - 1] && order[i] != order[i - 2], string.Join(" ", order));
	}

	[Fact]
	public void CarsWaitSpeedUpDriveTheirDistanceStopAndStayOnceThePlayerIsPast()
	{
		SavedAfterFirstGame();
		StartRun(NormalLevel); // Car1 starts at once: the player is within its 200 m
		float[] x = new float[7];
		string[] waits = { "frames 1", "wait 1", "wait 1", "wait 2", "wait 2", "wait 7", "wait 2" };
		for (int i = 0; i < x.Length; i++)
		{
			Run(waits[i]);
			x[i] = PositionOf("Car1").x;
		}
		Assert.True(x[1] - x[0] < x[2] - x[1]);               // speeding up (3 m/s a second)
		// 2 s at 6 m/s is 12 m, compared to one decimal.
		Assert.Equal(12f, x[4] - x[3], 1);                     // then 6 m/s
		Assert.Equal(x[5], x[6]);                              // stopped
		// Starting at x = -40, it stops at -40 + 60 + 3 = 23, compared as a whole number.
		Assert.Equal(-40f + 60f + 3f, x[6], 0);                // after 60 m and its 3 m to brake

		MoveTo(450f);
		Run("wait 1");
		Assert.Equal(-14f, PositionOf("Car3").x);              // 110 m ahead: waits for 50 m
		MoveTo(512f);
		Run("wait 1");
		Assert.True(PositionOf("Car3").x > -14f);              // within 50 m: it starts
		MoveTo(570f);
		Run("wait 1");
		float passed = PositionOf("Car3").x;
		Run("wait 2");
		Assert.Equal(passed, PositionOf("Car3").x);            // the player is past it
	}

	[Fact]
	public void ChaseSpeedUpsCompoundByAQuarterTenTimesAtMost()
	{
		// first launch: the marker time holds until the first marker, which the player is kept short of
		StartRun(ChaseLevel);
		Transform plane = GameObject.Find("Player").GetComponent<Player>().activeController.transform;
		// 8 m/s × 0.2 s × 2 = 3.2 m.
		float flown = 3.2f; // in 0.2 s: 8 m/s along the path, the plane at twice that
		for (int step = 0; step < 600; step++)
		{
			// Put back every step, so each step's distance is measured from -30.
			MoveTo(-30f); // short of the tutorial's first pickup at 40 m
			Run("wait 0.2");
			// Steps 25, 75, and so on fall 5 s into each ten-second stretch, away from the moment
			// the speed changes.
			if (step % 50 != 25) // the middle of each ten seconds
				continue;
			Assert.Equal(flown, plane.position.z + 30f, 2);
			// The check at step 25 expects 3.2 and each later stretch a quarter more. After step
			// 475 the value stays at 3.2 × 1.25^10 ≈ 29.8, so steps 525 and 575 prove the tenth
			// speed-up was the last.
			if (step / 50 < 10)
				flown *= 1.25f;
		}
	}

	[Fact]
	public void FirstLaunchPlaysTheTutorialTrackAndHoldsTheMarkerTimeLaterLaunchesDoNot()
	{
		string tree = Run("load 3.2_EndlessMode", "frames 2", "tree EndlessPathManager");
		Assert.Contains("TrackPath_First (off)", tree);
		Assert.Contains("\n  TrackPath_Tutorial\n", tree);
		Assert.Contains("Tutorial", Run("show GameLogic"));
		Assert.Contains("KEY_FOR_LAUNCH_FIRST_TIME = 1", Run("prefs KEY_FOR_LAUNCH_FIRST_TIME"));
		Run(StartBeginnerRun);
		Run("wait 2");
		Assert.Contains("text=\"22\"", Run("show Center/LblMarkerTime"));

		// Marks the launch key as 0 in the same test, so the next load counts as a later launch.
		SavedAfterFirstGame();
		tree = Run("load 3.2_EndlessMode", "frames 2", "tree EndlessPathManager");
		Assert.Contains("TrackPath_Tutorial (off)", tree);
		Assert.Contains("\n  TrackPath_First\n", tree);
		Assert.DoesNotContain("Tutorial", Run("show GameLogic"));
		Run(StartBeginnerRun);
		Run("wait 2");
		Assert.Contains("text=\"20\"", Run("show Center/LblMarkerTime"));
	}
}
