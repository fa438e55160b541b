using System;
using System.Collections.Generic;
using UnityEngine;
using static SceneKit;

// The game scenes, made in code as their scene files would hold them: the four normal levels
// ("1.x_Normal_*", GameLogic cuts "Track" into sectors) and the chase mode ("3.2_EndlessMode",
// EndlessPathManager over TrackPaths, ChaseTrackManager over ChaseTtack blocks with cars).
// Only the objects, names, components, values and wiring the scripts look up or need.
public static class GameScene
{
	const float LaneY = 0.8f;               // FlightTrigger.lastPos at rest: the Player object's height
	const float PlaneSpeed = 8f;            // _baseVelocity (the plane flies at twice it)
	const float ChasePathLength = 600f;     // the first TrackPath and each ChaseTtack block

	public static readonly string[] NormalLevels =
		{ "1.1_Normal_NewYork", "1.2_Normal_Subway", "1.3_Normal_Sewer", "1.4_Normal_Harbor" };

	public static void BuildNormal()
	{
		Refs r = Common(GameMode.NormalMode);
		// "Track" holds groups (BuildRuntimeTrack reads the grandparent of every object it hands out)
		GameObject traffic = Obj("Traffic");
		Course(r, Obj("Track/Course"), traffic);
		// scenery on both sides up to the end of the level, so every sector holds something
		GameObject scenery = Obj("Track/Scenery");
		for (int z = 0; z <= 1100; z += 50)
			for (int side = -1; side <= 1; side += 2)
				Visual("Building_" + z + (side < 0 ? "_L" : "_R"), scenery, new Vector3(16f * side, 5f, z));
		Add<_SpecialUI>("SpecialUI");
	}

	public static void BuildEndless()
	{
		Refs r = Common(GameMode.ChaseMode);

		GameObject paths = Obj("EndlessPathManager");
		GameObject first = TrackPath("TrackPath_First", paths, ChasePathLength, true, false);
		GameObject tutorial = TrackPath("TrackPath_Tutorial", paths, 200f, false, true);
		Pickup("GoldToken_tutorial", tutorial, "fold_token", new Vector3(0, LaneY, 40));
		Pickup("BoostMagnet_tutorial", tutorial, "boost_magnet", new Vector3(0, LaneY, 80));
		Pickup("BoostToken_token", tutorial, "boost_token", new Vector3(0, LaneY, 120));
		KamiGem("KamiGem_Tutorial", tutorial, new Vector3(0, LaneY, 160));
		float[] obstacleX = { 3f, -3f, 0f };
		for (int k = 0; k < 3; k++)
		{
			GameObject path = TrackPath("TrackPath_" + (char)('A' + k), paths, 200f, false, false);
			for (int t = 0; t < 3; t++)
				Pickup("FoldToken" + t, path, "fold_token", new Vector3(0, LaneY, 40 + 6 * t));
			Pickup("BoostToken", path, "boost_token", new Vector3(0, LaneY, 80));
			Obstacle("Obstacle", path, new Vector3(obstacleX[k], LaneY, 120));
		}
		paths.AddComponent<EndlessPathManager>()._player = r.player;

		GameObject blocks = Obj("ChaseTrackManager");
		GameObject firstContent = null;
		for (int b = 0; b < 3; b++)
		{
			GameObject block = Obj("ChaseBlock" + b, blocks);
			GameObject content = Obj("Content", block); // ChaseTtack switches child 0
			if (b == 0)
				firstContent = content;
			else
			{
				block.transform.localPosition = new Vector3(0, 0, -ChasePathLength); // ResetTracks' place: behind the first
				Car("Car", content, new Vector3(-14, 0, 300), 50f);
			}
			ModularBox(block, ChasePathLength);
			ChaseTtack chase = block.AddComponent<ChaseTtack>();
			chase.playerCamera = r.playerCamera;
			chase.firstBlock = b == 0;
		}
		blocks.AddComponent<ChaseTrackManager>().playerCamera = r.playerCamera;
		GameObject ground = Obj("TrackDefaultElements");
		Visual("GroundPlaneCollision", ground, Vector3.zero).transform.localScale = new Vector3(60, 1, 400);

		Course(r, first, firstContent);
	}

	// What both modes hold: player, cameras, GameLogic, marker, UI, sound, services.
	class Refs
	{
		public Player player;
		public Camera playerCamera;
		public Marker marker;
	}

	static Refs Common(GameMode mode)
	{
		Refs r = new Refs();

		Add<SoundManager>("SoundManager")._backgroundMusic = Clip("music_game");
		TiltControls tilt = Add<TiltControls>("TiltControls");

		// The player: plane and ball under the Player object (CollidableObject and ItemKamiGem take
		// the Player from the parent of what hit them), which FlightTrigger moves as the offset root.
		// Plane and ball are made before the Player object (then put under it), so their Awake,
		// which takes the path origin from where they stand, runs before Player's Reset moves them.
		GameObject planeGo = Obj("PlaneController");
		planeGo.tag = "Player";
		planeGo.AddComponent<Rigidbody>();
		// the plane's box is a trigger: it flies into obstacles (CollidableObject's OnTriggerEnter reports
		// the hit), where the ball's solid sphere is held (its OnCollisionEnter)
		Box(planeGo, new Vector3(1f, 0.4f, 1.5f), true);
		foreach (string holder in new[] { "plane", "CPlane", "Paper_Plane_01_Glow" })
		{
			GameObject meshes = Obj(holder, planeGo);
			foreach (PlaneIdentifier.PlaneIDs id in Enum.GetValues(typeof(PlaneIdentifier.PlaneIDs)))
				Visual(PlaneIdentifier.GetName(id), meshes, Vector3.zero);
		}
		PlaneController plane = planeGo.AddComponent<PlaneController>();
		plane._tiltControls = tilt;
		plane._baseVelocity = PlaneSpeed;
		plane._sfxPlaneSwing = Clip("sfx_plane_swing");
		iTweenPathVector wardash = planeGo.AddComponent<iTweenPathVector>();
		wardash.pathName = "wardashpath";
		wardash.nodes = new List<Vector3> { new Vector3(0, LaneY, 0), new Vector3(0, LaneY + 3, 30), new Vector3(2, LaneY + 1, 60), new Vector3(0, LaneY, 90) };
		PlaneHeightModifier height = planeGo.AddComponent<PlaneHeightModifier>();
		// flown at full down the plane is at y -0.5: a ball made there is low enough for sinkeffect
		plane._movementHeight = 2.6f;
		height.normalHeight = 2.6f; // the movement height outside checkpoints
		height.modified = 1.3f;     // inside a height checkpoint

		GameObject ballGo = Obj("Ball");
		ballGo.tag = "Player";
		ballGo.AddComponent<Rigidbody>();
		ballGo.AddComponent<SphereCollider>().radius = 0.5f;
		GameObject splash = Obj("WaterSplash", ballGo);
		splash.AddComponent<ParticleSystem>();
		BallController ball = ballGo.AddComponent<BallController>();
		ball._tiltControls = tilt;
		ball._baseVelocity = PlaneSpeed;
		ball._movementHeight = 2.6f;
		ball._sfxBallRoll = Clip("sfx_ball_roll");
		ball.waterEffects = new[] { splash };

		// the Player object at the lane height; plane and ball keep the path origin (0, 0, 0) under it
		GameObject playerRoot = new GameObject("Player");
		playerRoot.transform.position = new Vector3(0, LaneY, 0);
		planeGo.transform.parent = playerRoot.transform;
		ballGo.transform.parent = playerRoot.transform;

		GameObject effects = Obj("PlayerEffects");
		GameObject sonicBoom = Obj("SonicBoom");
		sonicBoom.AddComponent<ParticleSystem>();
		sonicBoom.AddComponent<AdjustPosition>().Target = planeGo;
		plane._SonicBoom = sonicBoom;

		Camera playerCamera = Add<Camera>("PlayerCamera");
		playerCamera.transform.position = new Vector3(0, LaneY + 3.4f, -8f);
		playerCamera.gameObject.tag = "MainCamera";
		PlayerCamera follow = playerCamera.gameObject.AddComponent<PlayerCamera>();
		follow.target1 = planeGo.transform;
		follow.target2 = planeGo.transform;
		follow.offsetVerticalPos = 2f;
		follow.offsetLookUpwardsAngle = -10f; // looks down on the plane from behind and above
		follow.distance = 8f;
		r.playerCamera = playerCamera;
		GameObject ballMesh = Visual("BallMesh", ballGo, Vector3.zero);
		ballMesh.AddComponent<sinkeffect>()._playerCamera = playerCamera.gameObject;

		playerRoot.AddComponent<SwipeController>();
		Player player = playerRoot.AddComponent<Player>();
		r.player = player;
		player._planeController = plane;
		player._ballController = ball;
		player.playerOffsetRoot = playerRoot.transform;
		player._sfxEnterBallMode = Clip("sfx_enter_ball");
		player._sfxEnterPlaneMode = Clip("sfx_enter_plane");
		player._sfxPickupBoost = Clip("sfx_pickup_boost");
		player._sfxPickupToken = Clip("sfx_pickup_token");
		player._sfxPlaneCollide = Clip("sfx_plane_collide");
		player._sfxBallCollide = Clip("sfx_ball_collide");
		player._sfxPickupMagnet = Clip("sfx_pickup_magnet");
		player._sfxPickupWrapDash = Clip("sfx_pickup_wardash");
		player._particleEnterBallMode = Particles("EnterBallMode", effects);
		player._particleEnterPlaneMode = Particles("EnterPlaneMode", effects);
		player._particlePickupToken = new[] { Particles("PickupToken", effects), Particles("PickupTokenSparks", effects) };
		player._particlePickupBoost = Particles("PickupBoost", effects);
		player._particlePlaneCollide = Particles("PlaneCollide", effects);
		player._particleBallCollide = Particles("BallCollide", effects);
		Set(player, "_particleMagnet", new[] { Particles("PickupMagnet", effects) });
		Set(player, "_particleKamiGem", new[] { Particles("PickupKamiGem", effects) });
		Set(player, "_particleBoost", new[] { Particles("PickupBoostCoin", effects) });

		GameObject shadow = Visual("PlaneShadow", null, new Vector3(0, 0, 0));
		SetPosition shadowFollow = shadow.AddComponent<SetPosition>();
		shadowFollow.Target = planeGo;
		shadowFollow.YOffset = -LaneY;

		// GameLogic after the Player: Player's Awake writes the first-run defaults Tutorial reads.
		GameObject gameLogicGo = Obj("GameLogic");
		GameLogic gameLogic = gameLogicGo.AddComponent<GameLogic>();
		gameLogic._tiltControls = tilt;
		gameLogic._player = player;
		gameLogic._playerCamera = follow;
		gameLogic.gameMode = mode;
		gameLogic.chaseModeGoals = ChaseModeGoals.Free; // PlayerPrefs "ChaseModeGoals" picks another
		gameLogic.BackgroundMusic = gameLogicGo.AddComponent<AudioSource>(); // Awake sets its volume
		Tutorial tutorial = gameLogicGo.AddComponent<Tutorial>();
		// SHOW_INFO=1 ticks the inspector's debug flags: the plane's, ball's and tilt's bars, GameLogic's object counts
		bool showInfo = Environment.GetEnvironmentVariable("SHOW_INFO") == "1";
		plane._showInfo = ball._showInfo = tilt._showInfo = showInfo;
		gameLogic.logActiveObjects = showInfo;

		Camera introCamera = Add<Camera>("IntroCamera");
		introCamera.transform.position = new Vector3(0, 12, -25);
		Set(gameLogic, "_introCamera", introCamera);
		GameObject zoomHelper = Obj("ZoomHelper");
		GameObject zoomCamera = Obj("ZoomCamera", zoomHelper);
		zoomCamera.AddComponent<Camera>();
		Set(zoomCamera.AddComponent<CameraZoom>(), "playerCam", playerCamera.gameObject);
		zoomHelper.SetActive(false);
		Set(gameLogic, "_zoomHelper", zoomHelper);

		// The marker: a trigger across the flight area, its count shown by four digit meshes.
		GameObject markerGo = Obj("Marker");
		Box(markerGo, new Vector3(30f, 20f, 2f), true, new Vector3(0, 5f, 0));
		markerGo.AddComponent<LODGroup>();
		GameObject[] digits = new GameObject[4];
		for (int i = 0; i < digits.Length; i++)
			digits[i] = Visual("Digit" + i, markerGo, new Vector3(1.5f - i, 6f, 0));
		Mesh[] counts = new Mesh[10];
		for (int i = 0; i < counts.Length; i++)
			counts[i] = new Mesh { name = "count_" + i };
		Marker marker = markerGo.AddComponent<Marker>();
		Set(marker, "notificationSound", Clip("sfx_marker"));
		Set(marker, "displayObjects", digits);
		Set(marker, "countMeshes", counts);
		r.marker = marker;

		BuildUi(r, gameLogic, tutorial);

		Add<GameOverHandler>("GameOverhandler");
		Add<StatSubmit>("StatsSubmit");
		Add<GameAnalytics>("Analytics");
		new GameObject("CB").AddComponent<CB>(); // a fresh one: the first CB ever made lives on (DontDestroyOnLoad)
		for (int i = 0; i < 2; i++)
		{
			GameObject lamp = Obj("StreetLights/Lamp" + i);
			lamp.transform.position = new Vector3(i == 0 ? -10 : 10, 6, 60 + 120 * i);
			lamp.AddComponent<Light>();
			lamp.AddComponent<LightOnOff>();
		}
		return r;
	}

	static void BuildUi(Refs r, GameLogic gameLogic, Tutorial tutorial)
	{
		Player player = r.player;
		Add<UIRoot>("UI Root");
		Add<Camera>("UI Root/Camera");
		GameObject anchor = Obj("UI Root/Camera/Anchor");
		anchor.AddComponent<UIAnchor>();

		// pop-ups the marker and the HUD slide in from above (off screen at y 500)
		GameObject pushdown = Obj("pushdown", anchor);
		pushdown.transform.localPosition = new Vector3(0, 500, 0);
		pushdown.AddComponent<BannerSize>();
		Label("Label", "NEW BEST MARKER", pushdown);
		GameObject pushdownFriends = Obj("pushdown_friends", anchor);
		pushdownFriends.transform.localPosition = new Vector3(-30, 500, 0);
		pushdownFriends.AddComponent<BannerSize>();
		Add<UITexture>("FbfriendImage", pushdownFriends);
		Add<UITexture>("FbfriendImage/FBImage_friends", pushdownFriends).gameObject.AddComponent<FBImage>();
		GameObject deathMessage = Obj("DeathMessage", anchor);
		Label("Label", "", deathMessage).alpha = 0f;
		deathMessage.AddComponent<DeathMessage>();

		// intro: a tap starts the zoom-in
		GameObject intro = Obj("PanelIntro", anchor);
		intro.AddComponent<UIPanel>();
		Add<UISprite>("ImgVignette", intro).gameObject.AddComponent<RemoveAlphaTweens>();
		Label("LblTapToStart", "Tap to start", intro);
		PanelLogicIntro panelIntro = intro.AddComponent<PanelLogicIntro>();

		// HUD
		GameObject hud = Obj("PanelHUD", anchor);
		hud.AddComponent<UIPanel>();
		Label("Bottomleft/LblScore", "0", hud);
		Button("Bottomleft/ReviveButton", player.gameObject, "RevivePressed", hud);
		Label("Bottomleft/ReviveButton/LblReviveCost", "75", hud);
		Label("BottomRight/LblTimer", "", hud);
		Label("BottomRight/Life/LifeCountLabel", "0", hud);
		Label("BottomRight/Boost/BoostCountLabel", "0", hud);
		Label("BottomRight/Magnet/MagnetCountLabel", "0", hud);
		Button("BottomRight/BoostButton", hud, "BoostPressed", hud);
		Button("BottomRight/MagnetButton", hud, "MagnetPressed", hud);
		Button("BottomRight/KamiButton", hud, "KamiGemPressed", hud);
		Add<UISprite>("TopLeft/ImgTokenBarFill", hud);
		Label("TopLeft/MarkerSpacer/LblMarkerDistance", "", hud);
		Label("TopLeft/MarkerSpacer/LblMarkerCurrReached", "0", hud);
		GameObject pause = Button("TopRight/PauseButton", hud, "PausePressed", hud);
		pause.AddComponent<UIButton>();
		pause.GetComponent<BoxCollider>().enabled = false; // PanelLogicHUD turns it on 3 s after showing
		Label("TopRight/MarkerSpacer/LblMarkerHighReached", "0", hud);
		Label("Center/LblMessage", "", hud).alpha = 0f;
		Label("Center/LblMarkerTime", "", hud);
		Add<UISprite>("ImgVignette", hud).color = Color.black;
		GameObject deathEffect = Obj("DeathEffect", hud);
		deathEffect.AddComponent<UISprite>().spriteName = "death_vignette";
		deathEffect.AddComponent<redScreenEffect>();
		PanelLogicHUD panelHud = hud.AddComponent<PanelLogicHUD>();
		panelHud._deathEffect = deathEffect;
		panelHud._sfxkamiGem = Clip("sfx_kami_gem");
		player._panelLogicHud = panelHud;
		player._revivebutton = Obj("Bottomleft/ReviveButton", hud);

		// pause, with the loading panel beside it and the sensitivity panel its controls button opens
		GameObject pausePanel = Obj("PanelPause", anchor);
		pausePanel.AddComponent<UIPanel>();
		Button("Resume", pausePanel, "OnResumePressed", pausePanel);
		Button("Restart", pausePanel, "OnRestartPressed", pausePanel);
		Button("Exit", pausePanel, "OnExitPressed", pausePanel);
		Button("Controls", pausePanel, "OnControlsPressed", pausePanel);
		PanelLogicPause panelPause = pausePanel.AddComponent<PanelLogicPause>();
		panelPause._deathPanel = deathEffect;
		player.PanelPause = pausePanel;

		GameObject loading = Obj("LoadingPanel", anchor);
		UIPanel loadingPanel = loading.AddComponent<UIPanel>();
		UILabel loadingPer = Label("LoadingPer", "loading 0%", loading);
		Add<UIProgressBar>("Progress Bar", loading).value = 0f;
		loading.SetActive(false);

		GameObject sensitivity = Obj("SensitivityPanel", anchor);
		sensitivityPanel sensitivityLogic = sensitivity.AddComponent<sensitivityPanel>();
		UISlider slider = Add<UISlider>("Slider", sensitivity);
		slider.onChange.Add(new EventDelegate(sensitivityLogic, "SensitivityValue"));
		Button("Back", sensitivity, "Back", sensitivity);
		sensitivityLogic.pause = pausePanel;
		sensitivityLogic.sensitivitySlider = slider;
		sensitivity.SetActive(false);
		panelPause.sensi = sensitivity;

		// difficulty, with the buy pop-up of a locked mode
		GameObject difficulty = Obj("PanelDifficulty", anchor);
		difficulty.AddComponent<UIPanel>();
		Button("Beginner", difficulty, "DifficultyBeginner", difficulty);
		Label("Beginner/LblBeginner", "Beginner", difficulty);
		Button("Expert", difficulty, "DifficultyExpert", difficulty);
		UILabel lblExpert = Label("Expert/LblExpert", "Expert", difficulty);
		Button("Harakiri", difficulty, "DifficultyHarakiri", difficulty);
		UILabel lblHarakiri = Label("Harakiri/LblHarakiri", "Harakiri", difficulty);
		// unlocked look, as UnLockExpert/UnLockHarakiri leave it; PanelDifficulty's Awake locks what is locked
		lblExpert.color = new Color(0.9843137f, 0f, 0.003921569f);
		lblExpert.effectStyle = UILabel.Effect.Outline;
		lblHarakiri.color = Color.black;
		lblHarakiri.effectStyle = UILabel.Effect.Outline;
		GameObject lockExpert = Add<UISprite>("Expert/Lock", difficulty).gameObject;
		GameObject lockHarakiri = Add<UISprite>("Harakiri/Lock", difficulty).gameObject;
		lockExpert.SetActive(false);
		lockHarakiri.SetActive(false);
		GameObject buyPanel = Obj("BuyPanel", difficulty);
		UILabel lblMessage = Label("LblMessage", "", buyPanel);
		Button("Buy", difficulty, "BuyPressed", buyPanel);
		Button("Cancel", difficulty, "CancelPressed", buyPanel);
		PanelDifficulty panelDifficulty = difficulty.AddComponent<PanelDifficulty>();
		Set(panelDifficulty, "lockExpert", lockExpert);
		Set(panelDifficulty, "lockMaster", lockHarakiri);
		Set(panelDifficulty, "buyPanel", buyPanel);
		Set(panelDifficulty, "lblExpert", lblExpert);
		Set(panelDifficulty, "lblHarakiri", lblHarakiri);
		Set(panelDifficulty, "lblMessage", lblMessage);

		// level complete (normal mode): off until GAME_ENDED shows it (it has no Awake to hide itself)
		GameObject complete = Obj("PanelLevelComplete", anchor);
		complete.AddComponent<UIPanel>();
		GameObject coins = Label("LblCoins", "0", complete).gameObject;
		GameObject time = Label("LblTime", "0", complete).gameObject;
		GameObject[] stars = new GameObject[5];
		for (int i = 0; i < stars.Length; i++)
			stars[i] = Add<UISprite>("Stars/Star" + (i + 1), complete).gameObject;
		Button("Next", complete, "OnNextPressed", complete);
		Button("Retry", complete, "OnRetryPressed", complete);
		Button("Prev", complete, "OnPrevPressed", complete);
		StarRating rating = complete.AddComponent<StarRating>();
		PanelLevelComplete panelComplete = complete.AddComponent<PanelLevelComplete>();
		panelComplete._COINSVAL = coins;
		panelComplete._TIMEVAL = time;
		panelComplete._NO_OF_STARS = 3;
		panelComplete.Stars = stars;
		panelComplete._player = player;
		panelComplete._RATE = rating;
		// the levels in order, the main menu before the first and after the last (Prev and Next read the neighbours)
		List<string> levels = new List<string> { "0_NewUI" };
		levels.AddRange(NormalLevels);
		levels.Add("0_NewUI");
		panelComplete.Level = levels.ToArray();
		panelComplete._loadingPanel = loading;
		panelComplete._loadingPercentage = loadingPer;
		complete.SetActive(false);

		// tutorial parts, each with the button that resumes, and skip
		GameObject tutorialPanel = Obj("TutorialPanel", anchor);
		foreach (string part in new[] { "markerTutorial", "UpLeft", "BottomLeft", "BottomRightBoost", "BottomRightGem", "BottomRightMag" })
		{
			Label(part + "/Label", part, tutorialPanel);
			Button(part + "/Press", gameLogic.gameObject, "press", tutorialPanel);
		}
		Button("UpLeft/Next", gameLogic.gameObject, "next", tutorialPanel);
		Button("Skip", gameLogic.gameObject, "skip", tutorialPanel);
		tutorialPanel.SetActive(false);
		tutorial.TutorialPanel = tutorialPanel;

		GameObject store = Obj("StorePanel", anchor);
		StorePanelController storePanel = store.AddComponent<StorePanelController>();
		store.SetActive(false);

		UiManager ui = Add<UiManager>("UiManager");
		ui._panelLogicIntro = panelIntro;
		ui._panelLogicHUD = panelHud;
		ui._panelLogicPause = panelPause;
		ui._panelDifficulty = panelDifficulty;
		ui._gameOverpanelAwesome = GameOverPrefab("PanelGameOverAwesome", true);
		ui._gameOverpanelSorry = GameOverPrefab("PanelGameOverSorry", false);
		ui.Anchor = anchor;
		ui._panelLevelComplete = panelComplete;
		ui._loadingPanel = loadingPanel;
		ui._storePanel = storePanel;
		ui._gameLogic = gameLogic;
		ui.TutorialPanel = tutorialPanel;
		ui.per = loadingPer;
	}

	// A game-over panel prefab (not in the scene): UiManager instantiates it under the anchor.
	static PanelGameOver GameOverPrefab(string name, bool awesome)
	{
		GameObject panel = Engine.Asset(name);
		panel.AddComponent<UIPanel>();
		panel.AddComponent<BannerSize>();
		Label("Title", awesome ? "NEW BEST MARKER!" : "Sorry!", panel);
		GameObject score = Label("LblScore", "0", panel).gameObject;
		GameObject coins = Label("LblCoins", "0", panel).gameObject;
		GameObject gems = Label("LblKamiGems", "0", panel).gameObject;
		GameObject marker = Label(awesome ? "Label_Marker" : "LblMarker", "", panel).gameObject;
		GameObject play = Button("BtnPlayAgain", panel, "PlayAgainPressed", panel);
		UILabel playLabel = Label("BtnPlayAgain/Label", "Play again", panel);
		UISprite spinner = Add<UISprite>("BtnPlayAgain/Spinner", panel);
		GameObject quit = Button("BtnMainMenu", panel, "MainMenuPressed", panel);
		Button("BtnStore", panel, "StorePressed", panel);
		PanelGameOver logic = panel.AddComponent<PanelGameOver>();
		logic._scoreCountLabel = score;
		logic.coinsLabel = coins;
		logic.MarkerLabel = marker;
		logic.kamiGemlabel = gems;
		logic.playButton = play.AddComponent<UIButton>();
		logic.quitButton = quit.AddComponent<UIButton>();
		logic.playLabel = playLabel;
		logic.loaderSpinner = spinner;
		return logic;
	}

	// The first few hundred metres: pickups, a marker's worth of obstacles, zones, turns and traffic.
	// TRACK holds what GameLogic cuts into sectors (or a TrackPath); TRAFFIC the cars and the bat.
	static void Course(Refs r, GameObject track, GameObject traffic)
	{
		Trigger("SwipeZone", track, new Vector3(0, LaneY, 20), new Vector3(30, 20, 2), "Swipe").AddComponent<SectorParameters>().canSwipe = true;
		float[] tokens = { 30, 36, 42, 205, 210 };
		for (int i = 0; i < tokens.Length; i++)
			Pickup("FoldToken" + i, track, "fold_token", new Vector3(0, LaneY, tokens[i]));
		Pickup("BoostToken", track, "boost_token", new Vector3(0, LaneY, 55));
		Pickup("MagnetCoin", track, "boost_magnet", new Vector3(0, LaneY, 65)).AddComponent<OnHItMagnet>();
		KamiGem("KamiGem", track, new Vector3(0, LaneY, 75));
		// marker 1 stands at 100
		Trigger("ClosePass", track, new Vector3(0, LaneY, 120), new Vector3(12, 8, 2), null).AddComponent<ClosePass>();
		Obstacle("Obstacle1", track, new Vector3(0, LaneY, 150));
		Trigger("HeightCheckpoint", track, new Vector3(0, LaneY, 185), new Vector3(30, 20, 20), "HeightCheckpoint");
		Obstacle("Obstacle2", track, new Vector3(0, LaneY, 230));
		// marker 2 stands at 300; a jog to the right at 330 and back at 360
		Trigger("RightTurn", track, new Vector3(0, LaneY, 330), new Vector3(2, 20, 1), "rightturn");
		Trigger("MoveStraightRight", track, new Vector3(4, LaneY, 330), new Vector3(1, 20, 4), "movestraight");
		Trigger("LeftTurn", track, new Vector3(4, LaneY, 360), new Vector3(2, 20, 1), "leftturn");
		Trigger("MoveStraightLeft", track, new Vector3(0, LaneY, 350), new Vector3(1, 20, 24), "movestraight");
		// a flight zone narrowing the area and moving its centre 2 m right
		GameObject zone = Obj("FlightZone", track);
		zone.transform.localPosition = new Vector3(0, LaneY, 400);
		Box(zone, new Vector3(30, 20, 2), true);
		Box(zone, new Vector3(6, 3, 10), true, new Vector3(2, 0, 0));
		FlightTrigger flight = zone.AddComponent<FlightTrigger>();
		flight.planeTarget = r.player._planeController;
		flight.ballTarget = r.player._ballController;
		flight.tweenTarget = r.player.transform;
		flight.marker = r.marker;
		// a sonic boom hides the cars within 60 m: one 40 m ahead, one 120 m ahead
		Trigger("SonicBoomTrigger", track, new Vector3(0, LaneY, 440), new Vector3(30, 20, 2), "sonicboom");

		Car("Car1", traffic, new Vector3(-40, 0, 200), 200f);
		Car("Car2", traffic, new Vector3(-14, 0, 480), 50f);
		Car("Car3", traffic, new Vector3(-14, 0, 560), 50f);

		GameObject bat = Obj("Bat", traffic);
		bat.tag = "enemie";
		bat.transform.localPosition = new Vector3(-8, 6, 260);
		Visual("BatMesh", bat, Vector3.zero);
		iTweenPathVector batPath = bat.AddComponent<iTweenPathVector>();
		batPath.pathName = "batpath1";
		batPath.nodes = new List<Vector3> { new Vector3(-8, 6, 260), new Vector3(0, 3, 290), new Vector3(8, 6, 320), new Vector3(0, 8, 360) };
		bat.AddComponent<batItween>();
	}

	static GameObject TrackPath(string name, GameObject parent, float length, bool firstPath, bool tutorial)
	{
		GameObject path = Obj(name, parent);
		if (!firstPath) // parked behind the start until placed: Marker counts the tokens ahead, on paths off too
			path.transform.localPosition = new Vector3(0, 0, -1000);
		ModularBox(path, length);
		TrackPath logic = path.AddComponent<TrackPath>();
		logic._firstPath = firstPath;
		Set(logic, "_tutorial", tutorial);
		return path;
	}

	static void ModularBox(GameObject go, float length)
	{
		ModularBox box = go.AddComponent<ModularBox>();
		box.start = Obj("Start", go);
		box.end = Obj("End", go);
		box.end.transform.localPosition = new Vector3(0, 0, length);
	}

	// A pickup as PickupItem finds it: "Mesh" and "GlowPlane" children, hidden and scaled to 0 until it grows in.
	static GameObject Pickup(string name, GameObject parent, string type, Vector3 at)
	{
		GameObject item = Obj(name, parent);
		item.tag = "PickupItem";
		item.transform.localPosition = at;
		Box(item, new Vector3(3, 3, 3), true);
		Visual("Mesh", item, Vector3.zero).GetComponent<MeshRenderer>().enabled = false;
		Visual("GlowPlane", item, Vector3.zero).GetComponent<MeshRenderer>().enabled = false;
		item.AddComponent<PickupItem>()._type = type;
		item.transform.localScale = Vector3.zero;
		return item;
	}

	static void KamiGem(string name, GameObject parent, Vector3 at)
	{
		GameObject gem = Visual(name, parent, at);
		Box(gem, new Vector3(2, 2, 2), true);
		gem.AddComponent<Rotator>();
		gem.AddComponent<ItemKamiGem>()._sfx_pickup_kamigem = Clip("sfx_pickup_kamigem");
	}

	static void Obstacle(string name, GameObject parent, Vector3 at)
	{
		GameObject obstacle = Visual(name, parent, at);
		obstacle.tag = "Obstacle";
		Box(obstacle, new Vector3(4, 4, 1), false);
		obstacle.AddComponent<CollidableObject>()._type = "obstacle";
	}

	static void Car(string name, GameObject parent, Vector3 at, float activationDistance)
	{
		GameObject car = Obj(name, parent);
		car.tag = "Vehicle";
		car.transform.localPosition = at;
		GameObject body = Visual("Body", car, Vector3.zero);
		Box(body, new Vector3(4, 2, 2), false, new Vector3(0, 1, 0));
		body.AddComponent<CollidableObject>()._type = "vehicle";
		car.AddComponent<CarController>().activationDistance = activationDistance;
	}

	static GameObject Trigger(string name, GameObject parent, Vector3 at, Vector3 size, string tag)
	{
		GameObject go = Obj(name, parent);
		if (tag != null)
			go.tag = tag;
		go.transform.localPosition = at;
		Box(go, size, true);
		return go;
	}

	static void Box(GameObject go, Vector3 size, bool trigger, Vector3 center = default(Vector3))
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
	}

	// A blank piece of art: a named mesh and its renderer.
	static GameObject Visual(string name, GameObject parent, Vector3 at)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = at;
		go.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static ParticleSystem Particles(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<ParticleSystem>();
	}
}
