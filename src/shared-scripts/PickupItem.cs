/*
 * A collectible whose renderers switch on once the player comes within 70 units in z, after which
 * it grows to full size, spins, and is pulled toward a nearby player while its magnet timer runs.
 * A Player trigger reports the pickup once; chase mode brings the item back after three seconds,
 * other modes deactivate it. Difficulty and marker messages hide boost items, and MagnetEffect is
 * the per-item countdown.
 */
using System;
using System.Collections;
using UnityEngine;

public class PickupItem : ExtendedMonoBehaviour {
	public String _type = "generic";
	private MagnetEffect _magnetEffect = new MagnetEffect();

	private const float TARGET_SCALE = 0.7f;

	private Vector3 _initialPosition = Vector3.zero;

	private Player _player;
	private GameLogic _gameLogic;
	private bool _shouldBeShown;
	private float _fadeInAmount;
	private bool _wasPickedUp;

	private GameObject _mesh;
	private GameObject _glow;
	
	//kaminigem visibility parameters
	public GameMode gameMode;
	private Difficulty difficulty;
	public static Vector3 staticPos;
	/// <summary>
	/// Shared by every item; this class only adds to it.
	/// </summary>
	public static int coinsInLastCount = 0;

	void Awake() {
		if (_player == null)
		{
			_player = GameObject.Find("Player").GetComponent<Player>();
		}
		
        _gameLogic = GameObject.Find("GameLogic").GetComponent("GameLogic") as GameLogic;

        Util.Assert(_player != null, "_player != null");

		_mesh = transform.FindChild("Mesh").gameObject;
		Util.Assert(_mesh != null, "_mesh != null");

		_glow = transform.FindChild("GlowPlane").gameObject;
		Util.Assert(_glow != null, "_glow != null");
		
		gameMode = (GameObject.Find("GameLogic").GetComponent<GameLogic>()).gameMode;
		
		// Stored so Reset can undo any magnet pull.
		_initialPosition = transform.localPosition;
		
		Messenger.AddListener<Difficulty>(GameMessage.DIFFICULTY_CHANGED, DifficultyChanged);
		Messenger.AddListener<int>(GameMessage.MARKER_REACHED, MarkerReached);

		Messenger.AddListener<Vector3, Vector3>(GameMessage.MARKER_DO_COIN_COUNT, AddToCountIfBetween);
	}

	public static bool IsPickupItem(GameObject obj) {
		return (obj.tag == "PickupItem") ? true : false;
	}

	public static bool BelongsToPickupItem(GameObject obj) {
		return (obj.transform.parent.tag == "PickupItem") ? true : false;
	}

	public void Reset() {
		_wasPickedUp = false;
		_shouldBeShown = false;
		_fadeInAmount = 0.0f;

		Util.Assert(_mesh != null, "_mesh != null");
		Util.Assert(_glow != null, "_glow != null");

		// Zero scale plus the cleared flags make Update run the distance check and fade-in again.
		transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		transform.localPosition = _initialPosition;
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<Difficulty>(GameMessage.DIFFICULTY_CHANGED, DifficultyChanged);
		Messenger.RemoveListener<int>(GameMessage.MARKER_REACHED, MarkerReached);
		Messenger.RemoveListener<Vector3, Vector3>(GameMessage.MARKER_DO_COIN_COUNT, AddToCountIfBetween);	
	}

	/// <summary>
	/// Tutorial objects, identified by name, send their tutorial key and hide themselves ahead of
	/// the Player check below.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(gameObject.name == "BoostMagnet_tutorial")
		{
			Messenger.Broadcast<string>("TUTORIAL_COIN","MagnetTutorial");
			gameObject.SetActive(false);
		}
		else if(gameObject.name == "BoostToken_token")
		{
			Messenger.Broadcast<string>("TUTORIAL_COIN","BoostTutorial");
			gameObject.SetActive(false);
		}
		else if(gameObject.name == "GoldToken_tutorial")
		{
			Messenger.Broadcast<string>("TUTORIAL_COIN","GoldTutorial");
			gameObject.SetActive(false);
		}
		if (other.tag == "Player") {
			// Stops a second trigger entry from counting the item twice.
			if (_wasPickedUp) {
				return;
			}

			_wasPickedUp = true;
			_player.SetItemPickedUp(_type, transform.position);
			
			if(gameObject.name == "BoostMagnet_tutorial" || gameObject.name == "BoostToken_token"|| gameObject.name == "GoldToken_tutorial")
			{
				return;
			}
			
			// Only the children are hidden in chase mode: the root must stay active for the
			// reactivation coroutine to keep running.
			if(gameMode.Equals(GameMode.ChaseMode))
			{
				//reactive token after 3 seconds
				StartCoroutine(reactiveToken(3.0f));
				// hide all children
				for (int i = 0; i < gameObject.transform.childCount; i++) 
				{
					gameObject.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			else
			{
				DeactivateObjectAndChildren(true);
			}
		}
	}
	
	/// <summary>
	/// Reset clears the picked-up flag and scale, so the item reappears through the usual fade-in.
	/// </summary>
	IEnumerator reactiveToken(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Reset ();
		ActivateObjectAndChildren(true);         
	}


	void Update() {
		if (!_shouldBeShown) {
			// An item at z 500 is shown once the player passes z 430.
			if (_player.position.z > (transform.position.z - 70.0f)) {
				_shouldBeShown = true;

				_mesh.GetComponent<Renderer>().enabled = true;
				_glow.GetComponent<Renderer>().enabled = true;
			}
		} else {
			if (_fadeInAmount < 1.0f) {
				// Grows over about one second to TARGET_SCALE.
				_fadeInAmount += 1.0f * Time.deltaTime;

				if (_fadeInAmount > 1.0f) {
					_fadeInAmount = 1.0f;
				}

				transform.localScale = new Vector3(TARGET_SCALE * _fadeInAmount, TARGET_SCALE * _fadeInAmount, TARGET_SCALE * _fadeInAmount);
			}

		    _mesh.transform.Rotate(0.0f, 60.0f * Time.deltaTime, 0.0f);

			
			// Pulled at 10 units per second within 15 units in z, only while RUNNING; MoveTowards
			// never overshoots the player.
			if (_player.position.z > (transform.position.z - 15.0f) && _magnetEffect.active && _gameLogic.gameState == GameState.RUNNING)
			{
				float distance = 10.0f * Time.deltaTime;
				this.transform.position = Vector3.MoveTowards(transform.position, _player.position, distance);
			}
			
			// Each shown item starts its own timer on seeing the player's magnet flag; whichever
			// expires first clears that flag, while other items keep pulling until their own
			// timers end.
			if(_player._activateMagnetEffect && !_magnetEffect.active){
				_magnetEffect.Set(GameConstants.MAGNET_BOOST_SUSTAIN_TIME, _player);
			}
			
			if(_magnetEffect.active){
				_magnetEffect.Update(Time.deltaTime);
			}
		}
	}
	
	/// <summary>
	/// Beginner hides boost tokens from marker 7 on; the listener is dropped once the item is
	/// hidden.
	/// </summary>
	private void UpdateVisibilityBeginner(int markerReached){
		if(_type == "boost_token"){
			if(markerReached >= 7){
				gameObject.SetActive(false);
				Messenger.RemoveListener<int>(GameMessage.MARKER_REACHED, MarkerReached);
			}
		}
	}
	
	private void UpdateVisibilityExpert(int markerReached){
		if(_type == "boost_token" || _type == "boost_magnet"){
			if(markerReached >= 3){
				gameObject.SetActive(false);
				Messenger.RemoveListener<int>(GameMessage.MARKER_REACHED, MarkerReached);
			}
		}
	}
	
	/// <summary>
	/// HARAKIRI hides boost items at once; before the first message, difficulty keeps its default
	/// value.
	/// </summary>
	private void DifficultyChanged(Difficulty newDifficulty){
		difficulty = newDifficulty;
		if(difficulty == Difficulty.HARAKIRI){
			if(_type == "boost_token" || _type == "boost_magnet"){
				gameObject.SetActive(false);
				Messenger.RemoveListener<int>(GameMessage.MARKER_REACHED, MarkerReached);
			}
		}
	}
	
	private void MarkerReached(int marker){
		if(difficulty == Difficulty.BEGINNER){
			UpdateVisibilityBeginner(marker);
		}else if(difficulty == Difficulty.EXPERT){
			UpdateVisibilityExpert(marker);
		}
	}

	public bool wasPickedUp {
		get {
			return _wasPickedUp;
		}
	}

	public MagnetEffect magnetEffect {
		get {
			return _magnetEffect;
		}
	}
	
	/// <summary>
	/// Counts only "fold_token" items whose z lies strictly between the two vectors' z: near 100
	/// and far 200 count an item at 150 but not at 200.
	/// </summary>
	private void AddToCountIfBetween(Vector3 nearZ, Vector3 farZ){
		if(_type != "fold_token")
			return;
		
		if(transform.position.z > nearZ.z){
			if(transform.position.z < farZ.z){
				coinsInLastCount ++;
			}
		}
	}
}

public class MagnetEffect
{
	bool _active = false;
	float _timeSinceActive = 0.0f;
	float _sustainTime = 0.0f;
	Player _player = null;

	public void Set(float sustainTime, Player player){
		_active = true;
		_timeSinceActive = 0.0f;
		_player = player;
		_sustainTime = sustainTime;
	}

	public void Reset(){
		_active = false;
	}
	
	public void Update(float delta){
		if(_active){
			_timeSinceActive += delta;
			CalcCurrentAmount();
		}
	}
	
	void CalcCurrentAmount()
	{
		// With sustainTime 5, the effect ends on the first Update that brings the total to 5
		// seconds or more, turning off the player's magnet flag and glow mesh.
		if (_timeSinceActive >= _sustainTime)
		{
			_active = false;
			_player._activateMagnetEffect = false;
			_player._planeController._magneticGlowMesh.SetActive(false);
		}
	}

	public bool active{
		get{
			return _active;
		}
	}
}
