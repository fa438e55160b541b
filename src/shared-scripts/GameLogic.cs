/*
 * Drives one race. Start builds the track into z-ordered sectors, except in chase mode and the
 * harbor level, and PrepareGame then resets the player and timer into PREPARED.
 * PlayZoomInAndStartGame runs the camera zoom and invokes StartGame when it ends, which unfreezes
 * the player and enters RUNNING. Update counts time down, or up in chase mode, and ends the game
 * on timeout, on reaching trackLength or on running out of tokens. Pause, tutorial and Kami-gem
 * screens freeze the player and sectors and are left through ResumeGame, each of these transitions
 * announced by a GameMessage broadcast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class GameLogic : MonoBehaviour {
	public bool logActiveObjects = false;
	
	public ArrayList vehicles;
	
	public TiltControls _tiltControls;
	public Player _player;
	public PlayerCamera _playerCamera;
	[SerializeField]
	private Camera _introCamera;
	[SerializeField]
	private GameObject _zoomHelper;
	
	public GameMode gameMode;
	public ChaseModeGoals chaseModeGoals;
	
	public GameState _gameState;
	
	private float _timeLeft;
	private float _timeElapsed;

	private TrackSector[] _trackSectors = new TrackSector[0]; // none until the runtime track is built
	
	public float sectorSize = 100f;
	public float trackLength = GameConstants.TRACK_LENGTH;
	public float START_TIME = 240.0f;
	
	public List<Transform> arrayOfVehicles = new List<Transform>();
	public List<Transform> arrayOfEnemies = new List<Transform>();

	public bool audio = false;
	public AudioSource BackgroundMusic;
	public bool _kamigemEnabled = false;

	/// <summary>
	/// Static, so it survives scene reloads: the ad setup in Awake runs once per process.
	/// </summary>
	static public bool doOnce = true;
	
	void Awake()
	{
		Player.direction = Player.MOVE_DIRECTION.FORWARD;

		BackgroundMusic.volume = Global.Volume;

		
		if (doOnce)
		{
			MoPub.loadPluginsForAdUnits(new string[] {
			"YOUR_MOPUB_AD_UNIT_ID"
			});
			
			MoPub.requestInterstitialAd("YOUR_MOPUB_AD_UNIT_ID", String.Empty);
			doOnce = false;
		}

	}

	// Use this for initialization
	void Start () {
		Util.Assert(_tiltControls != null, "_tiltControls != null");
		Util.Assert(_player != null, "_player != null");
		Util.Assert(_playerCamera != null, "_playerCamera != null");
		Util.Assert(_introCamera != null, "_introCamera != null");

		// If we're using custom tracks, build them for runtime
		if(!(gameMode.Equals(GameMode.ChaseMode)) && !(Application.loadedLevelName.Equals("4.1_Normal_Harbor")))
		{
			// Built before PrepareGame, which resets the sectors this fills in.
			BuildRuntimeTrack();
		}

		if(gameMode.Equals(GameMode.ChaseMode))
		{
			setChaseModeGoals();
		}
		
		PrepareGame();
	}

	void OnApplicationQuit()
	{
	}
	
	void setChaseModeGoals()
	{
		// Any other value, including a missing key, leaves chaseModeGoals at its serialized value.
		string goals = PlayerPrefs.GetString("ChaseModeGoals");

		if(goals == "Tokens")
			chaseModeGoals = ChaseModeGoals.Tokens;

		else if(goals == "Stunts")
			chaseModeGoals = ChaseModeGoals.Stunts;

		else if(goals == "Obstacles")
			chaseModeGoals = ChaseModeGoals.Obstacles;
	}
	
	void BuildRuntimeTrack()
	{
		// find our static track, get all its children, and remove them from the parent
		GameObject trackData = GameObject.Find("Track");
		trackData.SetActive(true);
		Util.Assert(trackData != null, "trackData != null");
		
		ArrayList trackObjects = ObjectUtil.ListAllChildren(trackData);
		Util.Assert(trackObjects != null, "trackObjects != null");

		trackData.SetActiveRecursively(false);
		
		// create our runtime track object
		GameObject runtimeTrack = new GameObject();
		runtimeTrack.name = "RuntimeTrack";

		// figure out how many segments we want based on sectorSize
		int trackSize = Mathf.CeilToInt(trackLength / sectorSize);
		
		// Sector count rounds up: trackLength 1050 with sectorSize 100 gives 11 sectors, the last
		// spanning 1000 to 1100.
		Debug.Log("Building run-time track with " + trackSize.ToString() + " sectors...");
		
		for (int i = 0; i < trackSize; i++)
		{
			// calculate the bounds of our sector
			float startZ = i * sectorSize;
			float endZ = startZ + sectorSize;
			
			// create our track section
			GameObject trackSectorObj = new GameObject();
			trackSectorObj.transform.parent = runtimeTrack.transform;
			trackSectorObj.name = "Sector" + i.ToString();

			// get a list of all the objects belonging to this sector
			ArrayList myTrackObjects = new ArrayList();
			
            foreach (GameObject trackObject in trackObjects)
			{
                // Sector 0 also takes everything below z 0 and the last sector everything past its
                // end, so no object falls outside every sector.
                if (trackObject.transform.position.z >= startZ || i == 0)
				{
                    if (trackObject.transform.position.z < endZ || i == trackSize - 1)
					{
						// check for the types we're looking for
						if(trackObject.GetComponent<Renderer>() || trackObject.GetComponent<Collider>() || trackObject.GetComponent<LODGroup>())	// assignment of these is okay.
						{
							myTrackObjects.Add(trackObject);
						}
					}
				}
			}
			foreach (GameObject myTrackObject in myTrackObjects)
			{
				// Objects under a vehicle, pickup item, enemy or LOD group keep their parent so
				// the group stays whole, and vehicles and enemies are recorded by their tagged
				// parent or grandparent; every other object moves under this sector.
				if(myTrackObject.transform.parent.tag == "Vehicle" || myTrackObject.transform.parent.parent.tag == "Vehicle" || myTrackObject.transform.parent.tag == "PickupItem" || myTrackObject.transform.parent.tag == "enemie" || myTrackObject.transform.parent.GetComponent<LODGroup>())
				{
					if (myTrackObject.transform.parent.tag == "Vehicle")
						arrayOfVehicles.Add(myTrackObject.transform.parent);
					else if (myTrackObject.transform.parent.parent.tag == "Vehicle")
						arrayOfVehicles.Add(myTrackObject.transform.parent.parent);

					if (myTrackObject.transform.parent.tag == "enemie")
						arrayOfEnemies.Add(myTrackObject.transform.parent);
					else if (myTrackObject.transform.parent.parent.tag == "enemie")
						arrayOfEnemies.Add(myTrackObject.transform.parent.parent);
				}
				else
					myTrackObject.transform.parent = trackSectorObj.transform;
			}
			
			// add our track script
			TrackSector trackSector = trackSectorObj.AddComponent<TrackSector>();
			trackSector._player = _player;
			trackSector._startZ = startZ;
			trackSector._endZ = endZ;
			trackSector._initiallyEnabled = (i == 0) ? true : false;
			trackSector.Init();
		}
		// a vehicle or enemy with several renderers or colliders is listed once
		arrayOfVehicles = arrayOfVehicles.Distinct().ToList();
		arrayOfEnemies = arrayOfEnemies.Distinct().ToList();

		// Gathered from every active TrackSector in the scene rather than from the loop; the
		// pause, tutorial, Kami-gem and prepare paths iterate this array.
		_trackSectors = FindObjectsOfType(typeof(TrackSector)) as TrackSector[];
	}

	public void StartGame()
	{
		// Reached through the Invoke in PlayZoomInAndStartGame, so the zoom plays while the state
		// is still PREPARED and Update times nothing.
		Util.Assert(_gameState == GameState.PREPARED, "_gameState == GameState.PREPARE");

		Debug.Log("Starting game...");

		_gameState = GameState.RUNNING;
		
		// Tilt is calibrated before the player is unfrozen and control begins.
		_tiltControls.Calibrate();
		_player.Unfreeze();
		EnablePlayerCam();

		Messenger.Broadcast<string>(GameMessage.GAME_STARTED, GameMessage.GAME_STARTED);
	}

	/// <summary>
	/// PrepareGame asserts the state is not PREPARED, so a restart is for a started, paused or
	/// ended game.
	/// </summary>
	public void RestartGame()
	{
		PrepareGame();
		PlayZoomInAndStartGame();
	}
	
	/// <summary>
	/// EndGame and GameOver differ only in the message sent; the new state stops Update's checks
	/// unless it is RUNNING or LIFEISABOUTTOEND.
	/// </summary>
	public void EndGame(GameState gs)
	{
		Debug.Log("Ending game...");


		_gameState = gs;
		_player.Freeze();
		
		Messenger.Broadcast<string>(GameMessage.GAME_ENDED, GameMessage.GAME_ENDED);
	}

	public void GameOver(GameState gs)
	{
		Debug.Log("Ending game...");

		_gameState = gs;
		_player.Freeze();
		
		Messenger.Broadcast<string>(GameMessage.GAME_OVER, GameMessage.GAME_OVER);
	}

	/// <summary>
	/// Sets the state with no assertion or broadcast, like the gameState setter.
	/// </summary>
	public void setGameState(GameState gs)
	{
		_gameState = gs;
	}
	
	public void PauseGame()
	{
		Debug.Log(_gameState);
		Util.Assert(_gameState == GameState.RUNNING, "_gameState == GameState.RUNNING");

		Debug.Log("Pausing game...");

		_gameState = GameState.PAUSED;
		_player.Freeze();

		// Chase mode builds no sectors, and in the harbor level the array stays empty, so there
		// the loop does nothing.
		if(!(gameMode.Equals(GameMode.ChaseMode)))
		{
			foreach (TrackSector trackSector in _trackSectors)
			{
				trackSector.Freeze();
			}
		}
		
		Messenger.Broadcast<string>(GameMessage.GAME_PAUSED, GameMessage.GAME_PAUSED);
	}

	/// <summary>
	/// Same freeze as PauseGame but enters TUTORIAL, which ResumeGame also accepts.
	/// </summary>
	public void PauseGameForTutorial()
	{
		Util.Assert(_gameState == GameState.RUNNING, "_gameState == GameState.RUNNING");
		_gameState = GameState.TUTORIAL;
		_player.Freeze();

		if(!(gameMode.Equals(GameMode.ChaseMode)))
		{
			foreach (TrackSector trackSector in _trackSectors)
			{
				trackSector.Freeze();
			}
		}
		
		Messenger.Broadcast<string>(GameMessage.GAME_TUTORIAL, GameMessage.GAME_TUTORIAL);
	}

	/// <summary>
	/// Uses PAUSED rather than a state of its own, so DisableKamigemState can leave it through
	/// ResumeGame; _kamigemEnabled records which screen caused the pause.
	/// </summary>
	public void EnableKamigemState()
	{
		Debug.Log("EnableKamigemState game...");
		_gameState = GameState.PAUSED;
		_player.Freeze();
		
		if(!(gameMode.Equals(GameMode.ChaseMode)))
		{
			foreach (TrackSector trackSector in _trackSectors)
			{
				trackSector.Freeze();
			}
		}
		
		Messenger.Broadcast<string>(GameMessage.GAME_KAMISCREEN, GameMessage.GAME_KAMISCREEN);
		_kamigemEnabled = true;
	}
	
	public void DisableKamigemState()
	{
		Debug.Log("Resuming game...");

		ResumeGame();
		_kamigemEnabled = false;
	}
	public void ResumeGame()
	{
		Util.Assert(_gameState == GameState.PAUSED || _gameState == GameState.TUTORIAL, "_gameState == GameState.PAUSED ||_gameState == GameState.TUTORIAL");

		Debug.Log("Resuming game...");
		
		_tiltControls.Calibrate();
		
		_gameState = GameState.RUNNING;
		_player.Unfreeze();

		Messenger.Broadcast<string>(GameMessage.GAME_RESUMED, GameMessage.GAME_RESUMED);
	}

	private void PrepareGame()
	{
		// The player is reset and frozen and the intro camera shown until PlayZoomInAndStartGame
		// hides it.
		Util.Assert(_gameState != GameState.PREPARED, "_gameState != GameState.PREPARE");

		_player.Reset();
		_player.Freeze();
		_playerCamera.StopCamera();
		_introCamera.gameObject.active = true;

		_timeLeft = START_TIME;
		_timeElapsed = 0f;
		_gameState = GameState.PREPARED;

		if(!gameMode.Equals(GameMode.ChaseMode))
		{
			// Sectors are reset only in NormalMode outside the harbor level.
			if(gameMode.Equals(GameMode.NormalMode) && !Application.loadedLevelName.Equals("4.1_Normal_Harbor"))
			{
				foreach (TrackSector trackSector in _trackSectors)
				{
					trackSector.Reset();
				}
			}
		}
		
		Messenger.Broadcast<string>(GameMessage.GAME_PREPARED, GameMessage.GAME_PREPARED);
	}
	
	public void PlayZoomInAndStartGame()
	{
		_introCamera.gameObject.SetActive(false);

		// The far zoom's length sets the StartGame delay, so play begins as the zoom ends.
		float time = ZoomInOnPlayerFar();
		
		SoundManager.Instance.PlayBackgroundAudio();
		
		UiManager.Instance.HideIntro();
		UiManager.Instance.ShowInGameHud();

		player._revivebutton.SetActive(false);
		
		Invoke("StartGame", time);
	}
	
	/// <summary>
	/// Activating the helper brings the zoom camera up; EnablePlayerCam deactivates it again.
	/// </summary>
	public CameraZoom GetZoomCamera()
	{
		_zoomHelper.SetActive(true);
		CameraZoom cameraZoom = _zoomHelper.GetComponentInChildren<CameraZoom>();
		
		return cameraZoom;
	}
	
	public float ZoomInOnPlayerNear()
	{
		_playerCamera.StopCamera();
		CameraZoom cameraZoom = GetZoomCamera();
		cameraZoom.ZoomInNear();
		
		return cameraZoom.ZoomInDurationNear;
	}

	public float ZoomInOnPlayerFar()
	{
		_playerCamera.StopCamera();
		CameraZoom cameraZoom = GetZoomCamera();
		cameraZoom.ZoomInFar();
		
		return cameraZoom.ZoomInDurationFar;
	}
	
	public float ZoomOutFromPlayer()
	{
		_playerCamera.StopCamera();
		CameraZoom cameraZoom = GetZoomCamera();
		cameraZoom.ZoomOutNear();
		
		return cameraZoom.ZoomOutDurationNear;
	}

	public void EnablePlayerCam()
	{
		_playerCamera.StartCamera(true);
		_zoomHelper.SetActive(false);
	}
	
	public void ForcePlayerCameraPositionUpdate()
	{
		_playerCamera.ApplyInstantly = true;
	}

	void Update()
	{
		// Nothing is timed or checked while prepared, paused, in a tutorial or after the game has
		// ended.
		if (_gameState == GameState.RUNNING || _gameState == GameState.LIFEISABOUTTOEND)
		{
			if(gameMode.Equals(GameMode.ChaseMode))
			{
				_timeElapsed += Time.deltaTime;

				if(chaseModeGoals.Equals(ChaseModeGoals.Tokens))
				{
					// Only the Tokens goal has an end condition here.
					if(player.numTokens == 0)
						EndGame(GameState.OUTOFTOKENS);
				}
			}
			else
			{
				_timeLeft -= Time.deltaTime;
				
				// Both end checks run in the same frame: if time runs out as the player crosses
				// trackLength, GameOver fires first and EndGame then overwrites the state with
				// COMPLETE. With START_TIME 240, GameOver fires on the first frame after 240
				// running seconds.
				if (_timeLeft < 0.0f)
				{
					GameOver(GameState.OUTOFTIME);
				}
				
				if (_player.position.z >= trackLength)
				{
					EndGame(GameState.COMPLETE);
				}
			}
			// Keyboard shortcuts: R restarts, S switches time between full speed and a tenth.
			if (Input.GetKeyUp(KeyCode.R))
			{
				RestartGame();
			}

			if (Input.GetKeyUp(KeyCode.S))
			{
				if (Time.timeScale == 1.0f)
				{
					Time.timeScale = 0.1f;
				}
				else
				{
					Time.timeScale = 1.0f;
				}
			}
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// Checks RUNNING first, since PauseGame asserts it.
		if (pause && _gameState == GameState.RUNNING)
		{
			PauseGame();
		}
	}
	
	void OnGUI()
	{
		if (logActiveObjects)
		{
			String label = String.Empty;
			GameObject[] everything = (FindObjectsOfType(typeof(GameObject)) as GameObject[]);
			GameObject[] pickupItems = GameObject.FindGameObjectsWithTag("PickupItem");

			int withColliders = 0;
			
			foreach (GameObject obj in everything)
			{
				if (obj.GetComponent<Collider>())
				{
					withColliders++;
				}
			}
			
			label = "Active world objects = " + everything.Length;
			// Integer percentages round down: 37 colliders among 400 objects shows 9%. The active
			// objects include this one, so the divisor is never zero.
			label += "\nActive collider objects = " + withColliders + " (" + (100 * withColliders / everything.Length) + "%)";
			label += "\nActive pickup items = " + pickupItems.Length + " (" + (100 * pickupItems.Length / everything.Length) + "%)";
			
			GUI.Label(new Rect(10, 200, 400, 300), label);
		}
	}

	/// <summary>
	/// The setter bypasses every assertion and broadcast.
	/// </summary>
	public GameState gameState {
		get {
			return _gameState;
		}
		set {
			_gameState = value;
		}
	}
	
	public float timeLeft {
		get {
			return _timeLeft;
		}
	}

	public Player player {
		get {
			return _player;
		}
	}

	public float timeElapsed {
		get {
			return _timeElapsed;
		}
	}
}
