using System.Globalization;
using UnityEngine;
using Xunit;

// The rules the game's own classes carry, through the scenes as they join them.
public class GameClassTests : GameTest
{
	// m/s along the track over the next 0.1 s, from the positions `show` prints
	float Speed(string path)
	{
		float z = PositionOf(path).z;
		Run("frames 6");
		// Six frames are the 0.1 s, so the z gain times 10 is m/s. Only z is read, so this holds
		// only while the track runs along z.
		return (PositionOf(path).z - z) * 10f;
	}

	// DB.SetDB: defaults on the first run only
	[Fact]
	public void FirstRunSavesDefaultsAndARestartKeepsWhatTheGameSaved()
	{
		Load(ChaseLevel);
		string first = Run("prefs KEY_FOR_LAUNCH_FIRST_TIME", "prefs KEY_FOR_INDEX_OF_SELECTED_PLANE", "prefs KEY_FOR__PLANE_LOCKED_BEAST_PLANE");
		Assert.Contains("KEY_FOR_LAUNCH_FIRST_TIME = 1", first);
		Assert.Contains("KEY_FOR_INDEX_OF_SELECTED_PLANE = 5", first);
		Assert.Contains("KEY_FOR__PLANE_LOCKED_BEAST_PLANE = 1", first);
		Run(StartBeginnerRun);
		Run("wait 5"); // the tutorial comes up and clears the first-launch flag
		Assert.Contains("KEY_FOR_LAUNCH_FIRST_TIME = 0", Run("prefs KEY_FOR_LAUNCH_FIRST_TIME"));

		Engine.Reset(); // the program starts again on the same saved data
		Load(ChaseLevel);
		// Had the defaults been written again on this start, the first-launch flag would read 1
		// here.
		string second = Run("prefs KEY_FOR_LAUNCH_FIRST_TIME", "prefs KEY_FOR_INDEX_OF_SELECTED_PLANE");
		Assert.Contains("KEY_FOR_LAUNCH_FIRST_TIME = 0", second);
		Assert.Contains("KEY_FOR_INDEX_OF_SELECTED_PLANE = 5", second);
	}

	// Messenger: "GameMessage.PLANE_SELECTED" reaches the plane display and the analytics; once the
	// plane list is hidden (PlaneDisplay.OnDisable -> RemoveListener) only the analytics still hear it.
	[Fact]
	public void ABroadcastReachesItsListenersAndNotOneThatRemovedItself()
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_TOKEN_COINS", 5000, "KEY_FOR_NO_OF_MARKER", 300, "KEY_FOR__PLANE_LOCKED_BEAST_PLANE", 1);
		Load("0_NewUI");
		string shown = Run("click MainScreenPanel/storyUiElements/BtnPlanes", "click Grid/Beast");
		Assert.Contains("Information : Plane_Beast", shown);
		Assert.Contains("[Answers stand-in] LogCustom Plane Selected", shown);
		// Back hides the plane list, so its display has stopped listening before the confirm
		// button broadcasts.
		Run("click PlaneSelection/Buttons/Buy", "click PlaneSelection/BtnBack");
		string hidden = Run("click ConfirmationPopUp/BtnYes"); // buys the Beast: broadcasts it again
		Assert.Contains("[Answers stand-in] LogCustom Plane Selected", hidden);
		// The hidden display would print its information line here if it were still a listener.
		Assert.DoesNotContain("Information :", hidden);
	}

	// SpeedModifier through Player: a boost takes the plane (16 m/s) to 3x, holds it 1 s times the
	// plane's power multiplier (Original 1, Beast 3), then brings it back to 1x in 2 s.
	[Theory]
	[InlineData(5, 1.1)]
	[InlineData(2, 3.1)]
	public void ABoostRunsTheSpeedEnvelope(int plane, double held)
	{
		const string Plane = "Player/PlaneController";
		SavedAfterFirstGame("KEY_FOR_INDEX_OF_SELECTED_PLANE", plane, "KEY_FOR_NO_OF_BOOST_COINS", 1);
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Run("axis 1 0", "wait 1"); // flies right of the obstacles
		Assert.InRange(Speed(Plane), 15.8f, 16.2f);
		Run("key B");
		Assert.InRange(Speed(Plane), 24f, 44f); // rising for 0.1 s
		Run("wait 0.1");
		Assert.InRange(Speed(Plane), 47.8f, 48.2f);
		// `held` is when the hold ends after B: a 0.1 s rise plus 1 or 3 s. 0.3 s have passed, so
		// this window ends 0.2 s before the hold does, e.g. 0.8 to 0.9 s for 1.1.
		Run("wait " + (held - 0.6).ToString(CultureInfo.InvariantCulture));
		Assert.InRange(Speed(Plane), 47.8f, 48.2f);
		Run("wait 1"); // halfway down
		Assert.InRange(Speed(Plane), 28f, 36f);
		Run("wait 1.2");
		// By now it is `held` + 2.1 s after B, so the 2 s ramp down is over.
		Assert.InRange(Speed(Plane), 15.8f, 16.2f);
	}

	// ... and a ball that rolls into an obstacle is held at its face, found stuck and pushed aside (BallController's
	// unstuck push), then rolls on past it, slowed by the crash (a quarter in 0.1 s, back to 1x over 3 s).
	[Fact]
	public void ABallHeldAtAnObstacleIsPushedAsideAndRollsOnSlowedThenRecovers()
	{
		const string Ball = "Player/Ball";
		SavedAfterFirstGame();
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Run("wait 8.5", "key Space"); // a ball 12 m before the first obstacle (z 149.5 to 150.5, x -2 to 2)
		Assert.InRange(Speed(Ball), 7.8f, 8.2f);
		Run("wait 1.4"); // it hits
		// 12 m at 8 m/s is 1.5 s: the 0.1 s of Speed plus the 1.4 s wait. The ball's radius is 0.5
		// m, 149.5 less 0.5.
		Vector3 held = PositionOf(Ball);
		Assert.Equal(149f, held.z, 0.01f); // the near face less the ball's radius
		Assert.Equal(0f, Speed(Ball));
		Vector3 pushed = PositionOf(Ball);
		Assert.Equal(0.3f, pushed.x - held.x, 0.05f); // 3 m/s to the right: it came at the centre
		Run("wait 0.8");
		Vector3 beside = PositionOf(Ball);
		// The obstacle ends at x 2 and the ball is 0.5 m across its radius, so 2.5 is just clear.
		Assert.InRange(beside.x, 2.5f, 2.6f); // clear of the obstacle
		Assert.InRange(Speed(Ball), 3f, 4.5f); // rolling on, slowed
		Run("wait 1.3");
		Assert.InRange(Speed(Ball), 5.5f, 7f);
		Run("wait 2");
		Assert.InRange(Speed(Ball), 7.8f, 8.2f);
		Assert.True(PositionOf(Ball).z > 155f); // past it
	}

	// GenericPanelHandler: the intro panel takes a tap only while shown.
	[Fact]
	public void AHiddenPanelTakesNoInput()
	{
		Load(NormalLevel);
		Assert.Contains(": inactive", Run("show PanelIntro"));
		Assert.DoesNotContain("Starting game", Run("tap", "wait 3")); // the difficulty panel is up
		Run("click Beginner");
		Assert.Contains(": active", Run("show PanelIntro"));
		// The 2 s zoom ends within the 2.1 s wait.
		Assert.Contains("Starting game", Run("tap", "wait 2.1"));
		Assert.Contains(": inactive", Run("show PanelIntro"));
		Assert.DoesNotContain("Starting game", Run("tap", "wait 3"));
	}

	// TrackSector: a 100 m sector shows from 100 m before it, hides 20 m past it, and goes on after a pause.
	[Fact]
	public void SectorsShowAndHideAsThePlayerPassesAlsoAfterAPause()
	{
		SavedAfterFirstGame(); // not a first launch: the pause button works
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Run("wait 3.5"); // at about 57 m
		Assert.Contains(": active", Run("show Sector0/Building_0_L"));
		// A sector shows only from 100 m before it: Sector2 waits for 200 - 100 = 100 m.
		Assert.Contains(": inactive", Run("show Sector2/Building_200_L"));
		// Paused time does not count: about 57 m plus 5 s at 16 m/s gives about 137 m.
		Run("click PanelHUD/TopRight/PauseButton", "wait 1", "click PanelPause/Resume", "wait 5"); // at about 137 m
		// At 137 m sector 0 hid at 120 m, sector 2 showed at 100 m, and sector 3 waits for 200 m.
		Assert.Contains(": inactive", Run("show Sector0/Building_0_L"));
		Assert.Contains(": active", Run("show Sector1/Building_100_L"));
		Assert.Contains(": active", Run("show Sector2/Building_200_L"));
		Assert.Contains(": inactive", Run("show Sector3/Building_300_L"));
	}

	// GameOverHandler: the marker timer (22 s) running out ends the run "Out of time".
	[Fact]
	public void TheMarkerTimersEndReachesGameOver()
	{
		SavedAfterFirstGame();
		Load(NormalLevel);
		Run(StartBeginnerRun);
		Land(); // the marker 100 m ahead is never reached
		// 20 s is within the 22 s; by 24 s the timer has run out.
		Assert.DoesNotContain("GAME_OVER", Run("wait 20"));
		Assert.Contains("GameMessage.GAME_OVER", Run("wait 4"));
		Assert.Contains("text=\"Out of time\"", Run("show DeathMessage/Label"));
		Assert.Contains(": active", Run("show PanelGameOverSorry(Clone)"));
	}
}
