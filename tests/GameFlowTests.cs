using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The difficulty choice, flying, pickups, crashes, power-ups, markers, HUD, pause and game over in a normal level and the chase scene, as a user types them, then the rules they rest on.
// Flying straight: tokens at 30, 36, 42 m, boost token 55, magnet coin 65, kami gem 75, marker 1 at 100,
// close pass 120, obstacles 150 and 230, height checkpoint 175-195, turns 330-360, flight zone 400.
public class GameFlowTests : GameTest
{
	/// <summary>
	/// Each call loads the scene again, so a second Play in one test starts a new game on what was
	/// saved.
	/// </summary>
	string Play(string scene, params string[] commands)
	{
		Load(scene);
		Run(StartBeginnerRun);
		return Run(commands);
	}

	/// <summary>
	/// Steps one frame at a time, so the checks land just past z. The cap of 1200 frames, 20 s at
	/// six frames a tenth, returns instead of looping forever if the player never gets there.
	/// </summary>
	void FlyTo(float z)
	{
		for (int frame = 0; frame < 1200 && ThePlayer.position.z < z; frame++)
			Run("frames 1");
	}

	/// <summary>
	/// Sets the private activationCount by reflection, so the next marker reached is number
	/// `reached` + 1; callers pass count - 1. A renamed field makes GetField give null and this
	/// throws.
	/// </summary>
	void MarkerCount(int reached)
	{
		typeof(Marker).GetField("activationCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("Marker").GetComponent<Marker>(), reached);
	}

	static void Has(string seen, params string[] parts)
	{
		foreach (string part in parts)
			Assert.Contains(part, seen);
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any locale.
	/// </summary>
	static float F(string number) { return float.Parse(number, CultureInfo.InvariantCulture); }
	/// <summary>
	/// `before` is a regex, so callers escape brackets, as in @"color=RGBA\(". With no match the
	/// group is empty and float.Parse throws.
	/// </summary>
	static float Number(string seen, string before) { return F(Regex.Match(seen, before + @"([-\d.]+)").Groups[1].Value); }
	static string[] Texts(string seen) { return Regex.Matches(seen, "text=\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray(); }
	/// <summary>
	/// The first text of that show; it throws if the object shows no text.
	/// </summary>
	string Label(string path) { return Texts(Run("show " + path))[0]; }
	Player ThePlayer { get { return GameObject.Find("Player").GetComponent<Player>(); } }
	GameState State { get { return GameObject.Find("GameLogic").GetComponent<GameLogic>().gameState; } }

	/// <summary>
	/// The second number of a local position, e.g. -1.25 from "local (0.5, -1.25, 3)".
	/// </summary>
	static float LocalY(string seen) { return Number(seen, @"local \([-\d.]+, "); }

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void DifficultyThenIntroThenZoomIntoTheRun(string scene)
	{
		Load(scene);
		string locked = Run("show Expert/LblExpert", "show Expert/Lock", "show Harakiri/LblHarakiri", "show Harakiri/Lock");
		Assert.Equal(2, Regex.Matches(locked, @"color=RGBA\(0.612, 0.612, 0.612, 1.000\) alpha=1 effect=None").Count); // grey
		Assert.Equal(2, Regex.Matches(locked, "/Lock: active").Count);
		Has(Run("click Expert", "show BuyPanel/LblMessage", "click BuyPanel/Buy", "show BuyPanel", "show Expert/Lock"),
			"text=\"This mode is locked.\\nEarn 37 markers\\nor unlock for   0.99\"", "purchaseProduct unlock.expert: fails", "BuyPanel: inactive", "Expert/Lock: active");
		Has(Run("click Beginner", "show PanelDifficulty", "show PanelIntro"), "PanelDifficulty: inactive", "PanelIntro: active");
		string zoom = Run("tap", "show PanelIntro", "show PanelHUD", "frames 60", "show ZoomHelper/ZoomCamera", "frames 58");
		Has(zoom, "PanelIntro: inactive", "PanelHUD: active");
		Assert.InRange(PositionIn(zoom, "ZoomCamera").y, 4.2f, 10f); // from 22 m high down to the player camera
		// 1 + 60 + 58 = 119 frames, just under the 2 s (120 frames) zoom.
		Assert.DoesNotContain("Starting game", zoom);
		Assert.Contains("Starting game...", Run("frames 3")); // ZoomInDurationFar, 2 s
		Assert.True(PositionIn(Run("wait 0.5", "show PlaneController")).z > 5f);
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void FlyingSteersWithinTheAreaTurnsAndLands(string scene)
	{
		SavedAfterFirstGame();
		Assert.InRange(PositionIn(Play(scene, "wait 1", "show PlaneController")).z, 15f, 20f);
		string upRight = Run("axis 1 1", "wait 1.5", "show PlaneController");
		Assert.InRange(PositionIn(upRight).x, 3f, 4.5f);
		Assert.True(LocalY(upRight) > 1f);
		// Angles come back in [0, 360), so a nose-up pitch of a few degrees reads as 35x, e.g. -5
		// as 355.
		Assert.Matches(@"turned \(35\d\.\d+, 0, 4\d\.\d+\)", upRight); // nose up, rolled right
		string downLeft = Run("axis -1 -1", "wait 6", "show PlaneController"); // before the first chase speed-up
		Assert.InRange(PositionIn(downLeft).x, -4.5f, -4f);
		Assert.InRange(LocalY(downLeft), -1.3f, -1.2f);
		// 310 to 329 is a roll of 31 to 50 degrees the other way.
		Assert.Matches(@"turned \([\d.]+, 0, 3[12]\d\.\d+\)", downLeft); // rolled left
		FlyTo(192f);
		// Half of the -1.2 to -1.3 held before the checkpoint.
		Assert.InRange(LocalY(Run("show PlaneController")), -0.7f, -0.55f); // checkpoint: half the height
		Run("axis 0 0");
		FlyTo(330f);
		Assert.Contains(", turned (0, 90, 0)", Run("frames 12", "show PlaneController")); // right turn at 330 m
		Assert.Equal(4f, PositionIn(Run("wait 0.6", "show PlaneController")).x, 1);
		FlyTo(359.5f);
		Vector3 turning = PositionIn(Run("frames 6", "show PlaneController")); // left turn at 360 m
		Assert.InRange(turning.x, 0.5f, 3.5f);
		Assert.Equal(360f, turning.z, 0.5f); // the turn goes on from where the plane is
		Assert.Equal(0f, PositionIn(Run("wait 1.1", "show PlaneController")).x, 1);
		FlyTo(410f);
		Assert.Equal(2f, PositionIn(Run("wait 1.5", "show Player")).x, 1); // flight zone at 400 m: centre 2 m right
		Assert.True(PositionIn(Run("tilt 0.3 0 -1", "wait 1", "show PlaneController")).x < 1.5f);
		Land();
		string landed = Run("wait 2.3", "show PlaneController");
		Assert.Equal(0.5f, PositionIn(landed).y, 2);
		Assert.Contains("BoxCollider enabled=false", landed);
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void PickupsCountAndSaveAndTheMagnetPullsTokens(string scene)
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_MAGNET_COINS", 1, "KEY_NO_OF_KAMIGEM_COLLECTED", 1);
		Load(scene);
		// FoldToken3 at 205 m is over 70 m away, so it keeps scale 0 while FoldToken0 at 30 m
		// grows.
		string grown = Run("click Beginner", "show FoldToken3", "show FoldToken0/Mesh", "frames 60", "show FoldToken0", "show FoldToken0/Mesh");
		Has(grown, "FoldToken3: ", "at (0, 0.8, 205), scale (0, 0, 0)", "FoldToken0: active, at (0, 0.8, 30), scale (0.7, 0.7, 0.7)"); // within 70 m it grows
		MatchCollection spin = Regex.Matches(grown, @"Mesh: active.*turned \(0, ([\d.]+), 0\)");
		// Two readings 60 frames apart differ: the mesh turns about y.
		Assert.NotEqual(spin[0].Groups[1].Value, spin[1].Groups[1].Value);
		string counted = Run("tap", "wait 2.1", "wait 2", "show Bottomleft/LblScore", "show FoldToken0/Mesh", "wait 0.8", "show Bottomleft/LblScore");
		// A token count, not points: the one at 30 m by the first read, all three by 42 m.
		Assert.Equal(new[] { "1", "3" }, Texts(counted));
		Assert.Contains("FoldToken0/Mesh: inactive", counted);
		string items = Run("wait 2", "show BoostCountLabel", "show MagnetCountLabel", "show LifeCountLabel", "show KamiGem",
			"prefs KEY_FOR_NO_OF_BOOST_COINS", "prefs KEY_FOR_NO_OF_MAGNET_COINS", "prefs KEY_NO_OF_KAMIGEM"); // past 75 m
		// The pickups at 55, 65 and 75 m each add one: the saved magnet coin makes 2.
		Assert.Equal(new[] { "1", "2", "1" }, Texts(items));
		Has(items, "KamiGem: inactive", "KEY_FOR_NO_OF_BOOST_COINS = 1", "KEY_FOR_NO_OF_MAGNET_COINS = 2", "KEY_NO_OF_KAMIGEM = 1");
		// the next game: that was the install's second gem. Flying 4 m to the side, the magnet brings the tokens
		Load(scene);
		Assert.Contains("KamiGem: inactive", Run("show KamiGem"));
		Run("click Beginner", "tap", "axis 1 0", "wait 2.1");
		int tokens = int.Parse(Label("Bottomleft/LblScore"));
		string on = Run("click MagnetButton", "show Paper_Plane_01_Glow/Original", "wait 2.8", "show Bottomleft/LblScore", "show PlaneController");
		Assert.Contains("Original: active", on);
		Assert.Equal(tokens + 3, int.Parse(Texts(on)[0]));
		// The plane stayed about 4 m aside, so the tokens came to it, not it to them.
		Assert.True(PositionIn(on, "PlaneController").x > 3.5f);
		if (scene == ChaseLevel)
		{
			// 6 s on the magnet is off: the tokens at 205 and 210 m stay. (In the normal level every pickup it
			// took is switched off and the sector behind hidden, so no pickup runs out the 6 s: it stays on.)
			Assert.Contains("Original: inactive", Run("wait 3.5", "show Paper_Plane_01_Glow/Original"));
			string after = Run("wait 8", "show Bottomleft/LblScore", "show FoldToken3/Mesh");
			Assert.Equal(tokens + 3, int.Parse(Texts(after)[0]));
			Assert.Contains("FoldToken3/Mesh: active", after);
		}
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void AClosePassScoresTheBallDiesAndSinksAndACrashCrumples(string scene)
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_TOKEN_COINS", 80);
		Play(scene, "axis 0 -1", "wait 7"); // low, before the close pass at 120 m
		int score = ThePlayer.score;
		Run("wait 1");
		Assert.Equal(score + 10, ThePlayer.score);
		Has(Run("key Space", "show Ball", "show ReviveButton", "show GameOverhandler"), "Player/Ball: active", "ReviveButton: active", "GameOverhandler: active");
		// The death effect comes between 5.8 and 6.1 s after the ball appears.
		Assert.Contains("DeathEffect: inactive", Run("wait 5.8", "show DeathEffect"));
		Assert.Contains("DeathEffect: active", Run("wait 0.3", "show DeathEffect"));
		Assert.Equal(GameState.LIFEISABOUTTOEND, State);
		string[] sinking = Regex.Matches(Run("wait 5.3", "show BallMesh", "wait 0.5", "show BallMesh"), @"local \(0, ([-\d.]+), 0\)").Select(m => m.Groups[1].Value).ToArray();
		Assert.InRange(F(sinking[1]), -1f, F(sinking[0]) - 0.02f);
		Assert.Contains("Player/Ball: inactive", Run("key Space", "show Ball"));
		// a new game: the obstacle at 150 m crumples the plane
		Play(scene, "wait 9");
		// At most 90 frames, 1.5 s past the 9 s, so the loop ends even if the crash never comes;
		// the checks below then decide.
		for (int frame = 0; frame < 90 && !Run("frames 1", "show CPlane").Contains("CPlane: active"); frame++) { }
		string crumpled = Run("show PlaneController/plane", "show PanelHUD/ImgVignette");
		Assert.Contains("plane: inactive", crumpled);
		// Number takes the first value after "RGBA(", the red channel.
		Assert.InRange(Number(crumpled, @"color=RGBA\("), 0.3f, 1f); // the vignette flashes red...
		Assert.Contains("color=RGBA(0.000, 0.000, 0.000", Run("wait 0.6", "show PanelHUD/ImgVignette")); // ...to black
		Assert.Equal(2f, ThePlayer.PlayerPower);
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void PowerUpsBoostMagnetKamiGemAndRevive(string scene)
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_TOKEN_COINS", 80, "KEY_FOR_NO_OF_BOOST_COINS", 1, "KEY_FOR_NO_OF_MAGNET_COINS", 1, "KEY_NO_OF_KAMIGEM", 1);
		Has(Play(scene, "click MagnetButton", "show Paper_Plane_01_Glow/Original", "show MagnetCountLabel", "prefs KEY_FOR_NO_OF_MAGNET_COINS"),
			"Paper_Plane_01_Glow/Original: active", "text=\"0\"", "KEY_FOR_NO_OF_MAGNET_COINS = 0");
		float z = PositionIn(Run("show PlaneController")).z;
		string boost = Run("key B", "show BoostCountLabel", "wait 1", "show PlaneController");
		Assert.Contains("text=\"0\"", boost);
		Assert.InRange(PositionIn(boost, "PlaneController").z - z, 40f, 50f); // three times 16 m/s
		// This window starts 4.5 s after B, past the 3.1 s of rise, hold and ramp down.
		z = PositionIn(Run("wait 3.5", "show PlaneController")).z;
		Assert.InRange(PositionIn(Run("wait 1", "show PlaneController")).z - z, 15f, 17f); // back to 16 m/s
		// crumpled at 150 m: a kami gem repairs it, adds 10 s to the marker time and zooms its label
		Assert.Contains("CPlane: active", Run("wait 0.5", "show CPlane"));
		int time = int.Parse(Label("LblMarkerTime"));
		string gem = Run("click KamiButton", "show LblMarkerTime", "show PlaneController/plane", "frames 20", "show LblMarkerTime", "show LifeCountLabel");
		Assert.Equal(new[] { (time + 10).ToString(), (time + 10).ToString(), "1" }, Texts(gem)); // 1 + the gem at 75 m - 1
		Assert.Contains("plane: active", gem);
		Assert.Matches(@"LblMarkerTime: active, at \(0, 0, 0\), scale \(1\.[1-9]", gem);
		// as a ball: revive for 75 tokens
		string revive = Run("key Space", "show Ball", "click ReviveButton", "show PlaneController/plane", "show Ball", "prefs KEY_FOR_NO_OF_TOKEN_COINS");
		Has(revive, "Player/Ball: active", "LogCustom Player Revived", "plane: active", "Player/Ball: inactive", "KEY_FOR_NO_OF_TOKEN_COINS = 8"); // 80 + 3 - 75
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void TheMarkerCountsDownIsReachedSavesMovesOnAndTimesOut(string scene)
	{
		SavedAfterFirstGame();
		string ahead = Play(scene, "show Marker", "show LblMarkerDistance", "show LblMarkerTime", "wait 1", "show LblMarkerDistance", "show LblMarkerTime");
		Assert.Contains("Marker: active, at (0, 0, 100)", ahead);
		Assert.Equal(new[] { "99", "22", "83", "21" }, Texts(ahead)); // metres and seconds to go
		string reached = Run("wait 5.3", "show PanelHUD/Center/LblMessage", "show LblMarkerTime", "show LblMarkerCurrReached", "show LblMarkerHighReached",
			"show BoostCountLabel", "show pushdown/Label", "prefs KEY_FOR_NO_OF_MARKER", "prefs KEY_FOR_NO_OF_TOKEN_COINS", "prefs KEY_FOR_CURRENT_SCORE");
		// time, count, best, and a boost coin (with the one at 55 m) for all three tokens before the marker
		Assert.Equal(new[] { "Marker 1 !", "22", "1", "1", "2", "Collected Everything!, +1 Speed Boost!" }, Texts(reached));
		Assert.True(Number(reached, "Marker 1 !.* alpha=") < 1f); // fading
		Has(reached, "KEY_FOR_NO_OF_MARKER = 1", "KEY_FOR_NO_OF_TOKEN_COINS = 3", "KEY_FOR_CURRENT_SCORE = 130"); // 1 x 100 m + 3 x 10
		Assert.Contains("Marker: active, at (0, 0, 300)", Run("wait 0.3", "show Marker"));
		Land();
		// 22 s from the marker less 0.3 + 16.6 s leaves about 5 s.
		Assert.Contains("text=\"5\" color=RGBA(1.000, 0.000, 0.000", Run("wait 16.6", "show LblMarkerTime"));
		// Now 22.7 s since the marker: past its 22 s.
		Has(Run("wait 5.8", "show DeathMessage/Label"), "Ending game...", "text=\"Out of time\"");
	}

	[Theory, InlineData(NormalLevel, "3:59"), InlineData(ChaseLevel, "0:01")]
	public void TheHudShowsTimeCountsAFullBarAndArmsPause(string scene, string timer)
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_TOKEN_COINS", 7, "KEY_FOR_NO_OF_BOOST_COINS", 4, "KEY_FOR_NO_OF_MAGNET_COINS", 5, "KEY_NO_OF_KAMIGEM", 6);
		Load(scene);
		string hud = Run("click Beginner", "tap", "frames 1", "show PauseButton", "show Bottomleft/LblScore", "show BoostCountLabel",
			"show MagnetCountLabel", "show LifeCountLabel", "show ImgTokenBarFill");
		Assert.Equal(new[] { "7", "4", "5", "6" }, Texts(hud));
		Has(hud, "BoxCollider enabled=false", "fill=1 color=RGBA(0.000, 1.000, 0.000"); // full, green
		Assert.Contains("BoxCollider enabled=false", Run("wait 2.8", "show PauseButton"));
		Assert.DoesNotContain("enabled=false", Run("wait 0.2", "show PauseButton")); // 3 s after the HUD showed
		Assert.Equal(timer, Label("LblTimer"));
		DB.setIntForKey(1, "KEY_FOR_LAUNCH_FIRST_TIME"); // on a first launch the pause button stays off
		Load(scene);
		Assert.Contains("BoxCollider enabled=false", Run("click Beginner", "tap", "wait 3.5", "show PauseButton"));
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void PauseControlsResumeRestartAndExit(string scene)
	{
		SavedAfterFirstGame();
		string paused = Play(scene, "wait 1.5", "click PauseButton", "show PanelPause", "show PanelHUD", "show PlaneController", "wait 1", "show PlaneController");
		Has(paused, "Pausing game...", "PanelPause: active", "PanelHUD: inactive");
		// Cutting at "waited" leaves only the show after the 1 s wait, so the two positions come
		// from different shows.
		Assert.Equal(PositionIn(paused, "PlaneController"), PositionIn(paused.Substring(paused.IndexOf("waited")), "PlaneController")); // frozen
		string controls = Run("click PanelPause/Controls", "show SensitivityPanel", "show PanelPause", "slide SensitivityPanel/Slider 0.3", "click SensitivityPanel/Back", "prefs sensitivity", "show PanelPause", "show SensitivityPanel");
		Has(controls, "SensitivityPanel: active", "PanelPause: inactive", "sensitivity = 0.15", "SensitivityPanel: inactive");
		// Only the show after Back counts; the earlier show of PanelPause reads inactive.
		Assert.Contains("PanelPause: active", controls.Substring(controls.IndexOf("sensitivity =")));
		Assert.Equal(0.15f, TiltControls.sensitivityController, 3);
		string resumed = Run("click PanelPause/Resume", "show PanelHUD", "show PanelPause", "show PlaneController", "wait 0.5", "show PlaneController");
		Has(resumed, "[MoPub stand-in] showInterstitialAd", "Resuming game...", "PanelHUD: active", "PanelPause: inactive");
		Assert.True(PositionIn(resumed.Substring(resumed.IndexOf("waited")), "PlaneController").z > PositionIn(resumed, "PlaneController").z + 5f);
		string restart = Run("click PauseButton", "click PanelPause/Restart", "frames 1", "show LoadingPer", "show Progress Bar", "frames 5", "show PanelDifficulty");
		Assert.Matches(@"text=""loading [1-9]\d%""[\s\S]*UIProgressBar value=0\.[1-9][\s\S]*PanelDifficulty: active", restart);
		Assert.Equal(scene, Application.loadedLevelName);
		string exit = Run("click Beginner", "tap", "wait 3.5", "click PauseButton", "click PanelPause/Exit", "frames 1", "show LoadingPer", "frames 5", "show MainScreenPanel");
		Assert.Matches(@"text=""loading [1-9]\d%""[\s\S]*MainScreenPanel: active", exit);
		Assert.Equal("0_NewUI", Application.loadedLevelName);
	}

	[Theory, InlineData(NormalLevel), InlineData(ChaseLevel)]
	public void GameOverPanelsScoresAndTheirButtons(string scene)
	{
		const string Awesome = "PanelGameOverAwesome(Clone)", Sorry = "PanelGameOverSorry(Clone)";
		SavedAfterFirstGame("KEY_NO_OF_KAMIGEM", 2);
		Play(scene, "wait 6.5"); // marker 1: a new best
		Land();
		string over = Run("wait 23", "show PanelHUD", "show " + Awesome + "/LblScore", "show " + Awesome + "/LblCoins", "show " + Awesome + "/LblKamiGems",
			"show " + Awesome + "/Label_Marker", "prefs KEY_FOR_HIGHEST_SCORE_TILL_NOW");
		// 130 = 100 m + 3 tokens × 10; gems are the 2 saved plus the one at 75 m.
		Assert.Equal(new[] { "130", "3", "3", "marker 1" }, Texts(over));
		Has(over, "PanelHUD: inactive", "[Chartboost stand-in] showInterstitial GameOver", "UI Root/Camera/Anchor/" + Awesome + "/LblScore: active",
			"KEY_FOR_HIGHEST_SCORE_TILL_NOW = 130", "[Facebook stand-in] SubmitScore 130");
		Has(Run("click " + Awesome + "/BtnStore", "show StorePanel", "show " + Awesome, "show pushdown"), "StorePanel: active",
			Awesome + ": inactive, at (0, 0, 0), scale (1.18, 1.18, 1.18)", "scale (1.4, 1.4, 1.4)\n  BannerSize"); // placed as the menu is
		// the next game: no new best marker nor score
		Load(scene);
		Run(StartBeginnerRun);
		Land();
		string sorry = Run("wait 23", "show " + Sorry + "/LblScore", "click " + Sorry + "/BtnPlayAgain", "show " + Sorry + "/BtnPlayAgain/Spinner", "frames 5", "show PanelDifficulty");
		Has(sorry, "UI Root/Camera/Anchor/" + Sorry + "/LblScore: active", "text=\"0\"", "PanelDifficulty: active");
		Assert.DoesNotContain("SubmitScore", sorry);
		Assert.Matches(@"Spinner: active.*\n  UISprite [^\n]*alpha=1\n", sorry); // the spinner turns on
		Assert.Equal(scene, Application.loadedLevelName);
		Run(StartBeginnerRun);
		Land();
		Assert.Contains("MainScreenPanel: active", Run("wait 23", "click " + Sorry + "/BtnMainMenu", "frames 2", "show MainScreenPanel"));
	}

	// ---- the rules these rest on ----

	// a fold token is 100 points, 800 within 3 s of the last (the score isn't shown)
	[Fact]
	public void TokensWithinThreeSecondsOfTheLastScoreEightTimes()
	{
		SavedAfterFirstGame();
		Play(NormalLevel);
		// Tokens 6 m apart are 0.375 s apart at 16 m/s: 0, then +100, +800, +800.
		int[] scores = new[] { 27f, 33f, 39f, 45f }.Select(z => { FlyTo(z); return ThePlayer.score; }).ToArray();
		Assert.Equal(new[] { 0, 100, 900, 1700 }, scores);
		FlyTo(201);
		int before = ThePlayer.score; // more than 3 s after the token at 42 m
		FlyTo(206);
		Assert.Equal(before + 100, ThePlayer.score);
		FlyTo(212);
		// 210 m is 5 m after 205 m, well within 3 s, while 42 m to 205 m took far longer.
		Assert.Equal(before + 900, ThePlayer.score);
	}

	// a hit crumples the plane (power -1), the next makes it a ball, and a run restarted (R) starts undamaged;
	// with the chase goal Obstacles the first hit ends the run
	[Theory, InlineData(NormalLevel, null), InlineData(ChaseLevel, "Obstacles")]
	public void CrashesCrumpleThenBallUnlessObstaclesEndTheChase(string scene, string goal)
	{
		SavedAfterFirstGame();
		if (goal != null)
			PlayerPrefs.SetString("ChaseModeGoals", goal);
		Play(scene);
		FlyTo(152);
		string first = Run("show CPlane", "show PanelLevelComplete", "show PanelHUD");
		if (goal == "Obstacles")
		{
			Has(first, "PanelLevelComplete: active", "PanelHUD: inactive");
			Assert.Equal(GameState.HITSOMETHING, State);
			return;
		}
		Assert.Contains("CPlane: active", first);
		Assert.Equal(2f, ThePlayer.PlayerPower);
		FlyTo(228.9f);
		Has(Run("show Ball", "show PlaneController"), "Player/Ball: active", "Player/PlaneController: inactive");
		// the new run's plane starts where the ball is held, at the obstacle: this first hit only crumples it
		Has(Run("wait 0.5", "key R", "frames 2", "show Ball", "show CPlane"), "Player/Ball: inactive", "CPlane: active");
	}

	// a plane of power above 3 (Kami, 4) is unharmed while boosted: after two hits neither crumpled nor a ball
	[Fact]
	public void ABoostedStrongPlaneIsUnharmedByHits()
	{
		SavedAfterFirstGame("KEY_FOR_INDEX_OF_SELECTED_PLANE", 11, "KEY_FOR_NO_OF_BOOST_COINS", 1);
		Play(NormalLevel);
		FlyTo(130);
		Run("key B");
		FlyTo(240); // through the obstacles at 150 and 230
		Has(Run("show PlaneController", "show CPlane"), "Player/PlaneController: active", "CPlane: inactive");
	}

	// a ball that brushed the side of an obstacle rolls on, not held; at the right turn it rolls along x at its
	// 8 m/s, not found stuck there and pushed on at 11 as if along z it were held
	[Fact]
	public void ABallThatBrushedAnObstacleRollsThroughATurnUnpushed()
	{
		SavedAfterFirstGame();
		Play(NormalLevel, "axis 1 0");
		FlyTo(215.7f);
		Run("key Space"); // a ball at the right edge
		FlyTo(228);
		Run("axis -1 0"); // into the side of the obstacle at 230 m
		FlyTo(231.8f);
		Run("axis 0 0", "key Space"); // a plane up to the turn at 330 m, then a ball again
		FlyTo(322.7f);
		Run("key Space");
		for (int frame = 0; frame < 120 && Player.direction != Player.MOVE_DIRECTION.RIGHT; frame++)
			Run("frames 1");
		// After the right turn the ball rolls along x, so speed is read from x, not from z as
		// Speed does.
		float x = PositionIn(Run("frames 6", "show Player/Ball")).x;
		Assert.Equal(8f, (PositionIn(Run("frames 6", "show Player/Ball")).x - x) * 10f, 0.5f);
	}

	// as the Nth marker: 22 s up to 6, 22 + 2 a marker to 65, then 144; Harakiri adds 7 s to what is left.
	// The next one 200 m on, 200 + 20 a marker from the 7th (Expert, Harakiri: also past 65), else 1400 from the 66th
	[Theory]
	[InlineData(1, "Beginner", "22", 300)]
	[InlineData(6, "Beginner", "22", 300)]
	[InlineData(7, "Beginner", "24", 320)]
	[InlineData(40, "Beginner", "90", 980)]
	[InlineData(65, "Beginner", "140", 1480)]
	[InlineData(70, "Beginner", "144", 1500)]
	[InlineData(70, "Expert", "144", 1580)]
	[InlineData(1, "Harakiri", "8", 300)] // 7 s at the start, about 6.2 s to 100 m, plus 7
	public void MarkerTimeAndPlaceByCountAndDifficulty(int count, string difficulty, string time, int nextZ)
	{
		// E.g. the 40th marker: 22 + 2 × 34 = 90 s, and the next at 100 + 200 + 20 × 34 = 980 m.
		SavedAfterFirstGame("UNLOCKED_EXPERT_MODE", 1, "UNLOCKED_HARAKIRI_MODE", 1, "KEY_FOR_NO_OF_MARKER", 300);
		Load(NormalLevel);
		MarkerCount(count - 1);
		Run("click " + difficulty, "tap", "wait 2.1");
		FlyTo(100);
		Run("frames 2");
		Assert.Equal(time, Label("LblMarkerTime"));
		// The marker moves on a moment after it is reached, hence the wait before the show.
		Assert.Contains("Marker: active, at (0, 0, " + nextZ + ")", Run("wait 0.35", "show Marker"));
	}

	// the 37th marker unlocks Expert, the 246th Harakiri: saved, and open on the next game's difficulty panel
	[Theory, InlineData(36, false, false), InlineData(37, true, false), InlineData(246, true, true)]
	public void MarkersUnlockExpertAt37AndHarakiriAt246(int count, bool expert, bool harakiri)
	{
		SavedAfterFirstGame("KEY_FOR_NO_OF_MARKER", 300);
		Load(NormalLevel);
		MarkerCount(count - 1);
		Run("click Beginner", "tap", "axis 1 0", "wait 2.1"); // beside the tokens: no boost-coin message
		FlyTo(101);
		string reached = Run("frames 1", "show pushdown/Label", "prefs UNLOCKED_EXPERT_MODE", "prefs UNLOCKED_HARAKIRI_MODE");
		Assert.Equal(harakiri ? "Expert mode unlocked!\\nHarakiri mode unlocked!" : expert ? "Expert mode unlocked!" : "NEW BEST MARKER", Texts(reached)[0]); // one pop-up for both
		Has(reached, expert ? "UNLOCKED_EXPERT_MODE = 1" : "UNLOCKED_EXPERT_MODE: (not set)", harakiri ? "UNLOCKED_HARAKIRI_MODE = 1" : "UNLOCKED_HARAKIRI_MODE: (not set)");
		Load(NormalLevel);
		Has(Run("show Expert/Lock", "show Harakiri/Lock", "click " + (harakiri ? "Harakiri" : "Expert"), "show BuyPanel", "show PanelIntro"),
			"Expert/Lock: " + (expert ? "inactive" : "active"), "Harakiri/Lock: " + (harakiri ? "inactive" : "active"),
			"BuyPanel: " + (expert ? "inactive" : "active"), "PanelIntro: " + (expert ? "active" : "inactive"));
	}

	// the last one of a power-up is used; the next press pauses the game and shows the store
	[Theory]
	[InlineData("BoostButton", "BoostCountLabel", "KEY_FOR_NO_OF_BOOST_COINS", "speed")]
	[InlineData("MagnetButton", "MagnetCountLabel", "KEY_FOR_NO_OF_MAGNET_COINS", "magnet")]
	[InlineData("KamiButton", "LifeCountLabel", "KEY_NO_OF_KAMIGEM", "kami")]
	public void RunningOutOfAPowerUpPausesAndShowsTheStore(string button, string label, string key, string item)
	{
		SavedAfterFirstGame(key, 1);
		Has(Play(NormalLevel, "click " + button, "show " + label, "show StorePanel", "prefs " + key), "text=\"0\"", "StorePanel: inactive", key + " = 0");
		Has(Run("click " + button, "show StorePanel", "show PanelPause", "show PanelHUD"), "[Answers stand-in] LogCustom Out Of Item Upsell {Item Type=" + item + "}",
			"Pausing game...", "StorePanel: active", "PanelPause: active", "PanelHUD: inactive");
	}

	// the HUD timer: m:ss of the time left (normal) or elapsed (chase)
	[Theory]
	[InlineData(NormalLevel, "_timeLeft", 65.3f, "1:05")]
	[InlineData(NormalLevel, "_timeLeft", 9.6f, "0:10")]
	[InlineData(ChaseLevel, "_timeElapsed", 5.2f, "0:05")]
	[InlineData(ChaseLevel, "_timeElapsed", 130f, "2:10")]
	public void TheTimerShowsMinutesAndTwoDigitSeconds(string scene, string field, float seconds, string shown)
	{
		SavedAfterFirstGame();
		Play(scene);
		typeof(GameLogic).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("GameLogic").GetComponent<GameLogic>(), seconds);
		Run("frames 1");
		// 65.3 s left reads 1:05, 9.6 s 0:10, and 5.2 s elapsed 0:05: whole seconds as rounded to
		// the nearest.
		Assert.Equal(shown, Label("LblTimer"));
	}

	// the token bar: power / 3, green above 0.7, red at or below 0.33 (a power under 2 drains), magenta between
	[Theory]
	[InlineData(3f, 1f, "RGBA(0.000, 1.000, 0.000")]
	[InlineData(2.2f, 0.733f, "RGBA(0.000, 1.000, 0.000")]
	[InlineData(2f, 0.667f, "RGBA(1.000, 0.000, 1.000")]
	[InlineData(1f, 0.292f, "RGBA(1.000, 0.000, 0.000")]
	public void TheTokenBarFollowsThePowerInThreeColours(float power, float fill, string colour)
	{
		SavedAfterFirstGame();
		Play(NormalLevel);
		ThePlayer.PlayerPower = power;
		// The 1.5 s lets the bar settle; a power of 1 drains meanwhile, so 1 / 3 = 0.333 reads
		// 0.292.
		string bar = Run("wait 1.5", "show ImgTokenBarFill");
		Assert.Equal(fill, Number(bar, "fill="), 2);
		Assert.Contains("color=" + colour, bar);
	}
}
