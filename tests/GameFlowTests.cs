using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Issue 8: jobs G1-G9 in a normal level and the chase scene, as a user types them, then the rules they rest on.
// Flying straight: tokens at 30, 36, 42 m, boost token 55, magnet coin 65, kami gem 75, marker 1 at 100,
// close pass 120, obstacles 150 and 230, height checkpoint 175-195, turns 330-360, flight zone 400.
public class GameFlowTests : GameTest
{
	const string Normal = "1.1_Normal_NewYork", Chase = "3.2_EndlessMode";
	static readonly string[] Begin = { "click Beginner", "tap", "wait 2.1" }; // running from here, at 0 m

	public GameFlowTests()
	{
		// the game's statics as a fresh start of the app has them
		typeof(ItemKamiGem).GetField("loadedFromDB", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		PickupItem.coinsInLastCount = 0;
	}

	// saved as the game leaves them after a first game (tutorial done), plus KEY, VALUE pairs
	static void Saved(params object[] pairs)
	{
		DB.SetDB();
		DB.setIntForKey(0, "KEY_FOR_LAUNCH_FIRST_TIME");
		for (int i = 0; i < pairs.Length; i += 2)
			DB.setIntForKey((int)pairs[i + 1], (string)pairs[i]);
	}

	// what the user sees while the commands run: their answers and the game's log lines
	string See(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter seen = new StringWriter();
		Console.SetOut(seen);
		try { Run(commands); }
		finally { Console.SetOut(console); }
		return seen.ToString();
	}

	string Play(string scene, params string[] commands)
	{
		Load(scene);
		See(Begin);
		return See(commands);
	}

	// L is read in FixedUpdate, which some frames have none of: a second press a frame later
	void Land()
	{
		if (!See("key L", "show PlaneController").Contains("BoxCollider enabled=false"))
			See("frames 1", "key L");
	}

	void FlyTo(float z)
	{
		for (int frame = 0; frame < 1200 && ThePlayer.position.z < z; frame++)
			See("frames 1");
	}

	void MarkerCount(int reached)
	{
		typeof(Marker).GetField("activationCount", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("Marker").GetComponent<Marker>(), reached);
	}

	static void Has(string seen, params string[] parts)
	{
		foreach (string part in parts)
			Assert.Contains(part, seen);
	}

	static float F(string number) { return float.Parse(number, CultureInfo.InvariantCulture); }
	static float Number(string seen, string before) { return F(Regex.Match(seen, before + @"([-\d.]+)").Groups[1].Value); }
	static string[] Texts(string seen) { return Regex.Matches(seen, "text=\"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray(); }
	string Label(string path) { return Texts(See("show " + path))[0]; }
	Player ThePlayer { get { return GameObject.Find("Player").GetComponent<Player>(); } }
	GameState State { get { return GameObject.Find("GameLogic").GetComponent<GameLogic>().gameState; } }

	// the world position `show` prints for the first object named FROM (or the first one) in SEEN
	static Vector3 At(string seen, string from = "")
	{
		Match m = Regex.Match(seen.Substring(seen.IndexOf(from + ":")), @"at \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		return new Vector3(F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value));
	}

	static float LocalY(string seen) { return Number(seen, @"local \([-\d.]+, "); }

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G1_DifficultyThenIntroThenZoomIntoTheRun(string scene)
	{
		Load(scene);
		string locked = See("show Expert/LblExpert", "show Expert/Lock", "show Harakiri/LblHarakiri", "show Harakiri/Lock");
		Assert.Equal(2, Regex.Matches(locked, @"color=RGBA\(0.612, 0.612, 0.612, 1.000\) alpha=1 effect=None").Count); // grey
		Assert.Equal(2, Regex.Matches(locked, "/Lock: active").Count);
		Has(See("click Expert", "show BuyPanel/LblMessage", "click BuyPanel/Buy", "show BuyPanel", "show Expert/Lock"),
			"text=\"This mode is locked.\\nEarn 37 markers\\nor unlock for   0.99\"", "purchaseProduct unlock.expert: fails", "BuyPanel: inactive", "Expert/Lock: active");
		Has(See("click Beginner", "show PanelDifficulty", "show PanelIntro"), "PanelDifficulty: inactive", "PanelIntro: active");
		string zoom = See("tap", "show PanelIntro", "show PanelHUD", "frames 60", "show ZoomHelper/ZoomCamera", "frames 58");
		Has(zoom, "PanelIntro: inactive", "PanelHUD: active");
		Assert.InRange(At(zoom, "ZoomCamera").y, 4.2f, 10f); // from 22 m high down to the player camera
		Assert.DoesNotContain("Starting game", zoom);
		Assert.Contains("Starting game...", See("frames 3")); // ZoomInDurationFar, 2 s
		Assert.True(At(See("wait 0.5", "show PlaneController")).z > 5f);
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G2_FlyingSteersWithinTheAreaTurnsAndLands(string scene)
	{
		Saved();
		Assert.InRange(At(Play(scene, "wait 1", "show PlaneController")).z, 15f, 20f);
		string upRight = See("axis 1 1", "wait 1.5", "show PlaneController");
		Assert.InRange(At(upRight).x, 3f, 4.5f);
		Assert.True(LocalY(upRight) > 1f);
		Assert.Matches(@"turned \(35\d\.\d+, 0, 4\d\.\d+\)", upRight); // nose up, rolled right
		string downLeft = See("axis -1 -1", "wait 8", "show PlaneController"); // about 170 m
		Assert.InRange(At(downLeft).x, -4.5f, -4f);
		Assert.InRange(LocalY(downLeft), -1.3f, -1.2f);
		Assert.Matches(@"turned \([\d.]+, 0, 3[12]\d\.\d+\)", downLeft); // rolled left
		Assert.InRange(LocalY(See("wait 1.5", "show PlaneController")), -0.7f, -0.6f); // checkpoint: half the height
		Assert.Contains(", turned (0, 90, 0)", See("axis 0 0", "wait 8.7", "show PlaneController")); // right turn at 330 m
		Assert.Equal(4f, At(See("wait 0.6", "show PlaneController")).x, 1);
		Assert.Equal(0f, At(See("wait 2.5", "show PlaneController")).x, 1); // left turn at 360 m
		Assert.Equal(2f, At(See("wait 4", "show Player")).x, 1); // flight zone at 400 m: centre 2 m right
		Assert.True(At(See("tilt 0.3 0 -1", "wait 1", "show PlaneController")).x < 1.5f);
		Land();
		string landed = See("wait 2.3", "show PlaneController");
		Assert.Equal(0.5f, At(landed).y, 2);
		Assert.Contains("BoxCollider enabled=false", landed);
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G3_PickupsCountAndSaveAndTheMagnetPullsTokens(string scene)
	{
		Saved("KEY_FOR_NO_OF_MAGNET_COINS", 1, "KEY_NO_OF_KAMIGEM_COLLECTED", 1);
		Load(scene);
		string grown = See("click Beginner", "show FoldToken3", "show FoldToken0/Mesh", "frames 60", "show FoldToken0", "show FoldToken0/Mesh");
		Has(grown, "FoldToken3: ", "at (0, 0.8, 205), scale (0, 0, 0)", "FoldToken0: active, at (0, 0.8, 30), scale (0.7, 0.7, 0.7)"); // within 70 m it grows
		MatchCollection spin = Regex.Matches(grown, @"Mesh: active.*turned \(0, ([\d.]+), 0\)");
		Assert.NotEqual(spin[0].Groups[1].Value, spin[1].Groups[1].Value);
		string counted = See("tap", "wait 2.1", "wait 2", "show Bottomleft/LblScore", "show FoldToken0/Mesh", "wait 0.8", "show Bottomleft/LblScore");
		Assert.Equal(new[] { "1", "3" }, Texts(counted));
		Assert.Contains("FoldToken0/Mesh: inactive", counted);
		string items = See("wait 2", "show BoostCountLabel", "show MagnetCountLabel", "show LifeCountLabel", "show KamiGem",
			"prefs KEY_FOR_NO_OF_BOOST_COINS", "prefs KEY_FOR_NO_OF_MAGNET_COINS", "prefs KEY_NO_OF_KAMIGEM"); // past 75 m
		Assert.Equal(new[] { "1", "2", "1" }, Texts(items));
		Has(items, "KamiGem: inactive", "KEY_FOR_NO_OF_BOOST_COINS = 1", "KEY_FOR_NO_OF_MAGNET_COINS = 2", "KEY_NO_OF_KAMIGEM = 1");
		// the next game: that was the install's second gem. Flying 4 m to the side, the magnet brings the tokens
		Load(scene);
		Assert.Contains("KamiGem: inactive", See("show KamiGem"));
		See("click Beginner", "tap", "axis 1 0", "wait 2.1");
		int tokens = int.Parse(Label("Bottomleft/LblScore"));
		string on = See("click MagnetButton", "show Paper_Plane_01_Glow/Original", "wait 2.8", "show Bottomleft/LblScore", "show PlaneController");
		Assert.Contains("Original: active", on);
		Assert.Equal(tokens + 3, int.Parse(Texts(on)[0]));
		Assert.True(At(on, "PlaneController").x > 3.5f);
		if (scene == Chase)
		{
			// 6 s on the magnet is off: the tokens at 205 and 210 m stay. (In the normal level every pickup it
			// took is switched off and the sector behind hidden, so no pickup runs out the 6 s: it stays on.)
			Assert.Contains("Original: inactive", See("wait 3.5", "show Paper_Plane_01_Glow/Original"));
			string after = See("wait 8", "show Bottomleft/LblScore", "show FoldToken3/Mesh");
			Assert.Equal(tokens + 3, int.Parse(Texts(after)[0]));
			Assert.Contains("FoldToken3/Mesh: active", after);
		}
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G4_AClosePassScoresTheBallDiesAndSinksAndACrashCrumples(string scene)
	{
		Saved("KEY_FOR_NO_OF_TOKEN_COINS", 80);
		Play(scene, "axis 0 -1", "wait 7"); // low, before the close pass at 120 m
		int score = ThePlayer.score;
		See("wait 1");
		Assert.Equal(score + 10, ThePlayer.score);
		Has(See("key Space", "show Ball", "show ReviveButton", "show GameOverhandler"), "Player/Ball: active", "ReviveButton: active", "GameOverhandler: active");
		Assert.Contains("DeathEffect: inactive", See("wait 5.8", "show DeathEffect"));
		Assert.Contains("DeathEffect: active", See("wait 0.3", "show DeathEffect"));
		Assert.Equal(GameState.LIFEISABOUTTOEND, State);
		string[] sinking = Regex.Matches(See("wait 5.3", "show BallMesh", "wait 0.5", "show BallMesh"), @"local \(0, ([-\d.]+), 0\)").Select(m => m.Groups[1].Value).ToArray();
		Assert.InRange(F(sinking[1]), -1f, F(sinking[0]) - 0.02f);
		Assert.Contains("Player/Ball: inactive", See("key Space", "show Ball"));
		for (int frame = 0; frame < 90 && !See("frames 1", "show CPlane").Contains("CPlane: active"); frame++) { }
		string crumpled = See("show PlaneController/plane", "show PanelHUD/ImgVignette"); // the obstacle at 230 m
		Assert.Contains("plane: inactive", crumpled);
		Assert.InRange(Number(crumpled, @"color=RGBA\("), 0.3f, 1f); // the vignette flashes red...
		Assert.Contains("color=RGBA(0.000, 0.000, 0.000", See("wait 0.6", "show PanelHUD/ImgVignette")); // ...to black
		Assert.Equal(2f, ThePlayer.PlayerPower);
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G5_PowerUpsBoostMagnetKamiGemAndRevive(string scene)
	{
		Saved("KEY_FOR_NO_OF_TOKEN_COINS", 80, "KEY_FOR_NO_OF_BOOST_COINS", 1, "KEY_FOR_NO_OF_MAGNET_COINS", 1, "KEY_NO_OF_KAMIGEM", 1);
		Has(Play(scene, "click MagnetButton", "show Paper_Plane_01_Glow/Original", "show MagnetCountLabel", "prefs KEY_FOR_NO_OF_MAGNET_COINS"),
			"Paper_Plane_01_Glow/Original: active", "text=\"0\"", "KEY_FOR_NO_OF_MAGNET_COINS = 0");
		float z = At(See("show PlaneController")).z;
		string boost = See("key B", "show BoostCountLabel", "wait 1", "show PlaneController");
		Assert.Contains("text=\"0\"", boost);
		Assert.InRange(At(boost, "PlaneController").z - z, 40f, 50f); // three times 16 m/s
		z = At(See("wait 3.5", "show PlaneController")).z;
		Assert.InRange(At(See("wait 1", "show PlaneController")).z - z, 15f, 17f); // back to 16 m/s
		// crumpled at 150 m: a kami gem repairs it, adds 10 s to the marker time and zooms its label
		Assert.Contains("CPlane: active", See("wait 0.5", "show CPlane"));
		int time = int.Parse(Label("LblMarkerTime"));
		string gem = See("click KamiButton", "show LblMarkerTime", "show PlaneController/plane", "frames 20", "show LblMarkerTime", "show LifeCountLabel");
		Assert.Equal(new[] { (time + 10).ToString(), (time + 10).ToString(), "1" }, Texts(gem)); // 1 + the gem at 75 m - 1
		Assert.Contains("plane: active", gem);
		Assert.Matches(@"LblMarkerTime: active, at \(0, 0, 0\), scale \(1\.[1-9]", gem);
		// as a ball: revive for 75 tokens
		string revive = See("key Space", "show Ball", "click ReviveButton", "show PlaneController/plane", "show Ball", "prefs KEY_FOR_NO_OF_TOKEN_COINS");
		Has(revive, "Player/Ball: active", "LogCustom Player Revived", "plane: active", "Player/Ball: inactive", "KEY_FOR_NO_OF_TOKEN_COINS = 8"); // 80 + 3 - 75
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G6_TheMarkerCountsDownIsReachedSavesMovesOnAndTimesOut(string scene)
	{
		Saved();
		string ahead = Play(scene, "show Marker", "show LblMarkerDistance", "show LblMarkerTime", "wait 1", "show LblMarkerDistance", "show LblMarkerTime");
		Assert.Contains("Marker: active, at (0, 0, 100)", ahead);
		Assert.Equal(new[] { "99", "22", "83", "21" }, Texts(ahead)); // metres and seconds to go
		string reached = See("wait 5.3", "show PanelHUD/Center/LblMessage", "show LblMarkerTime", "show LblMarkerCurrReached", "show LblMarkerHighReached",
			"show BoostCountLabel", "show pushdown/Label", "prefs KEY_FOR_NO_OF_MARKER", "prefs KEY_FOR_NO_OF_TOKEN_COINS", "prefs KEY_FOR_CURRENT_SCORE");
		// time, count, best, and a boost coin (with the one at 55 m) for all three tokens before the marker
		Assert.Equal(new[] { "Marker 1 !", "22", "1", "1", "2", "Collected Everything!, +1 Speed Boost!" }, Texts(reached));
		Assert.True(Number(reached, "Marker 1 !.* alpha=") < 1f); // fading
		Has(reached, "KEY_FOR_NO_OF_MARKER = 1", "KEY_FOR_NO_OF_TOKEN_COINS = 3", "KEY_FOR_CURRENT_SCORE = 130"); // 1 x 100 m + 3 x 10
		Assert.Contains("Marker: active, at (0, 0, 300)", See("wait 0.3", "show Marker"));
		Land();
		Assert.Contains("text=\"5\" color=RGBA(1.000, 0.000, 0.000", See("wait 16.6", "show LblMarkerTime"));
		Has(See("wait 5.8", "show DeathMessage/Label"), "Ending game...", "text=\"Out of time\"");
	}

	[Theory, InlineData(Normal, "3:59"), InlineData(Chase, "0:01")]
	public void G7_TheHudShowsTimeCountsAFullBarAndArmsPause(string scene, string timer)
	{
		Saved("KEY_FOR_NO_OF_TOKEN_COINS", 7, "KEY_FOR_NO_OF_BOOST_COINS", 4, "KEY_FOR_NO_OF_MAGNET_COINS", 5, "KEY_NO_OF_KAMIGEM", 6);
		Load(scene);
		string hud = See("click Beginner", "tap", "frames 1", "show PauseButton", "show Bottomleft/LblScore", "show BoostCountLabel",
			"show MagnetCountLabel", "show LifeCountLabel", "show ImgTokenBarFill");
		Assert.Equal(new[] { "7", "4", "5", "6" }, Texts(hud));
		Has(hud, "BoxCollider enabled=false", "fill=1 color=RGBA(0.000, 1.000, 0.000"); // full, green
		Assert.Contains("BoxCollider enabled=false", See("wait 2.8", "show PauseButton"));
		Assert.DoesNotContain("enabled=false", See("wait 0.2", "show PauseButton")); // 3 s after the HUD showed
		Assert.Equal(timer, Label("LblTimer"));
		DB.setIntForKey(1, "KEY_FOR_LAUNCH_FIRST_TIME"); // on a first launch the pause button stays off
		Load(scene);
		Assert.Contains("BoxCollider enabled=false", See("click Beginner", "tap", "wait 3.5", "show PauseButton"));
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G8_PauseControlsResumeRestartAndExit(string scene)
	{
		Saved();
		string paused = Play(scene, "wait 1.5", "click PauseButton", "show PanelPause", "show PanelHUD", "show PlaneController", "wait 1", "show PlaneController");
		Has(paused, "Pausing game...", "PanelPause: active", "PanelHUD: inactive");
		Assert.Equal(At(paused, "PlaneController"), At(paused.Substring(paused.IndexOf("waited")), "PlaneController")); // frozen
		string controls = See("click PanelPause/Controls", "show SensitivityPanel", "show PanelPause", "slide SensitivityPanel/Slider 0.3", "click SensitivityPanel/Back", "prefs sensitivity", "show PanelPause", "show SensitivityPanel");
		Has(controls, "SensitivityPanel: active", "PanelPause: inactive", "sensitivity = 0.15", "SensitivityPanel: inactive");
		Assert.Contains("PanelPause: active", controls.Substring(controls.IndexOf("sensitivity =")));
		Assert.Equal(0.15f, TiltControls.sensitivityController, 3);
		string resumed = See("click PanelPause/Resume", "show PanelHUD", "show PanelPause", "show PlaneController", "wait 0.5", "show PlaneController");
		Has(resumed, "[MoPub stand-in] showInterstitialAd", "Resuming game...", "PanelHUD: active", "PanelPause: inactive");
		Assert.True(At(resumed.Substring(resumed.IndexOf("waited")), "PlaneController").z > At(resumed, "PlaneController").z + 5f);
		string restart = See("click PauseButton", "click PanelPause/Restart", "frames 1", "show LoadingPer", "show Progress Bar", "frames 5", "show PanelDifficulty");
		Assert.Matches(@"text=""loading [1-9]\d%""[\s\S]*UIProgressBar value=0\.[1-9][\s\S]*PanelDifficulty: active", restart);
		Assert.Equal(scene, Application.loadedLevelName);
		string exit = See("click Beginner", "tap", "wait 3.5", "click PauseButton", "click PanelPause/Exit", "frames 1", "show LoadingPer", "frames 5", "show MainScreenPanel");
		Assert.Matches(@"text=""loading [1-9]\d%""[\s\S]*MainScreenPanel: active", exit);
		Assert.Equal("0_NewUI", Application.loadedLevelName);
	}

	[Theory, InlineData(Normal), InlineData(Chase)]
	public void G9_GameOverPanelsScoresAndTheirButtons(string scene)
	{
		const string Awesome = "PanelGameOverAwesome(Clone)", Sorry = "PanelGameOverSorry(Clone)";
		Saved("KEY_NO_OF_KAMIGEM", 2);
		Play(scene, "wait 6.5"); // marker 1: a new best
		Land();
		string over = See("wait 23", "show PanelHUD", "show " + Awesome + "/LblScore", "show " + Awesome + "/LblCoins", "show " + Awesome + "/LblKamiGems",
			"show " + Awesome + "/Label_Marker", "prefs KEY_FOR_HIGHEST_SCORE_TILL_NOW");
		Assert.Equal(new[] { "130", "3", "3", "marker 1" }, Texts(over));
		Has(over, "PanelHUD: inactive", "[Chartboost stand-in] showInterstitial GameOver", "UI Root/Camera/Anchor/" + Awesome + "/LblScore: active",
			"KEY_FOR_HIGHEST_SCORE_TILL_NOW = 130", "[Facebook stand-in] SubmitScore 130");
		Has(See("click " + Awesome + "/BtnStore", "show StorePanel", "show " + Awesome), "StorePanel: active", Awesome + ": inactive");
		// the next game: no new best marker nor score
		Load(scene);
		See(Begin);
		Land();
		string sorry = See("wait 23", "show " + Sorry + "/LblScore", "click " + Sorry + "/BtnPlayAgain", "show " + Sorry + "/BtnPlayAgain/Spinner", "frames 5", "show PanelDifficulty");
		Has(sorry, "UI Root/Camera/Anchor/" + Sorry + "/LblScore: active", "text=\"0\"", "PanelDifficulty: active");
		Assert.DoesNotContain("SubmitScore", sorry);
		Assert.Matches(@"Spinner: active.*\n  UISprite [^\n]*alpha=1\n", sorry); // the spinner turns on
		Assert.Equal(scene, Application.loadedLevelName);
		See(Begin);
		Land();
		Assert.Contains("MainScreenPanel: active", See("wait 23", "click " + Sorry + "/BtnMainMenu", "frames 2", "show MainScreenPanel"));
	}

	// ---- the rules these rest on ----

	// a fold token is 100 points, 800 within 3 s of the last (the score isn't shown)
	[Fact]
	public void TokensWithinThreeSecondsOfTheLastScoreEightTimes()
	{
		Saved();
		Play(Normal);
		int[] scores = new[] { 27f, 33f, 39f, 45f }.Select(z => { FlyTo(z); return ThePlayer.score; }).ToArray();
		Assert.Equal(new[] { 0, 100, 900, 1700 }, scores);
		FlyTo(201);
		int before = ThePlayer.score; // more than 3 s after the token at 42 m
		FlyTo(206);
		Assert.Equal(before + 100, ThePlayer.score);
		FlyTo(212);
		Assert.Equal(before + 900, ThePlayer.score);
	}

	// a hit crumples the plane (power -1), the next makes it a ball; with the chase goal Obstacles the first ends the run
	[Theory, InlineData(Normal, null), InlineData(Chase, "Obstacles")]
	public void CrashesCrumpleThenBallUnlessObstaclesEndTheChase(string scene, string goal)
	{
		Saved();
		if (goal != null)
			PlayerPrefs.SetString("ChaseModeGoals", goal);
		Play(scene);
		FlyTo(152);
		string first = See("show CPlane", "show PanelLevelComplete", "show PanelHUD");
		if (goal == "Obstacles")
		{
			Has(first, "PanelLevelComplete: active", "PanelHUD: inactive");
			Assert.Equal(GameState.HITSOMETHING, State);
			return;
		}
		Assert.Contains("CPlane: active", first);
		Assert.Equal(2f, ThePlayer.PlayerPower);
		FlyTo(232);
		Has(See("show Ball", "show PlaneController"), "Player/Ball: active", "Player/PlaneController: inactive");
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
		Saved("UNLOCKED_EXPERT_MODE", 1, "UNLOCKED_HARAKIRI_MODE", 1, "KEY_FOR_NO_OF_MARKER", 300);
		Load(Normal);
		MarkerCount(count - 1);
		See("click " + difficulty, "tap", "wait 2.1");
		FlyTo(100);
		See("frames 2");
		Assert.Equal(time, Label("LblMarkerTime"));
		Assert.Contains("Marker: active, at (0, 0, " + nextZ + ")", See("wait 0.35", "show Marker"));
	}

	// the 37th marker unlocks Expert, the 246th Harakiri: saved, and open on the next game's difficulty panel
	[Theory, InlineData(36, false, false), InlineData(37, true, false), InlineData(246, true, true)]
	public void MarkersUnlockExpertAt37AndHarakiriAt246(int count, bool expert, bool harakiri)
	{
		Saved("KEY_FOR_NO_OF_MARKER", 300);
		Load(Normal);
		MarkerCount(count - 1);
		See("click Beginner", "tap", "axis 1 0", "wait 2.1"); // beside the tokens: no boost-coin message
		FlyTo(101);
		string reached = See("frames 1", "show pushdown/Label", "prefs UNLOCKED_EXPERT_MODE", "prefs UNLOCKED_HARAKIRI_MODE");
		Assert.Equal(harakiri ? "Harakiri mode unlocked!" : expert ? "Expert mode unlocked!" : "NEW BEST MARKER", Texts(reached)[0]);
		Has(reached, expert ? "UNLOCKED_EXPERT_MODE = 1" : "UNLOCKED_EXPERT_MODE: (not set)", harakiri ? "UNLOCKED_HARAKIRI_MODE = 1" : "UNLOCKED_HARAKIRI_MODE: (not set)");
		Load(Normal);
		Has(See("show Expert/Lock", "show Harakiri/Lock", "click " + (harakiri ? "Harakiri" : "Expert"), "show BuyPanel", "show PanelIntro"),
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
		Saved(key, 1);
		Has(Play(Normal, "click " + button, "show " + label, "show StorePanel", "prefs " + key), "text=\"0\"", "StorePanel: inactive", key + " = 0");
		Has(See("click " + button, "show StorePanel", "show PanelPause", "show PanelHUD"), "[Answers stand-in] LogCustom Out Of Item Upsell {Item Type=" + item + "}",
			"Pausing game...", "StorePanel: active", "PanelPause: active", "PanelHUD: inactive");
	}

	// the HUD timer: m:ss of the time left (normal) or elapsed (chase)
	[Theory]
	[InlineData(Normal, "_timeLeft", 65.3f, "1:05")]
	[InlineData(Normal, "_timeLeft", 9.6f, "0:10")]
	[InlineData(Chase, "_timeElapsed", 5.2f, "0:05")]
	[InlineData(Chase, "_timeElapsed", 130f, "2:10")]
	public void TheTimerShowsMinutesAndTwoDigitSeconds(string scene, string field, float seconds, string shown)
	{
		Saved();
		Play(scene);
		typeof(GameLogic).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameObject.Find("GameLogic").GetComponent<GameLogic>(), seconds);
		See("frames 1");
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
		Saved();
		Play(Normal);
		ThePlayer.PlayerPower = power;
		string bar = See("wait 1.5", "show ImgTokenBarFill");
		Assert.Equal(fill, Number(bar, "fill="), 2);
		Assert.Contains("color=" + colour, bar);
	}
}
