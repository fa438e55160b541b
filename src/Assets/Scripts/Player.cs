/*
 * Runs the player character by switching between plane, ball and optional boat controllers, and
 * keeps one of them as the active controller that supplies the player position. Awake hands the
 * speed modifier to each controller and then calls Reset, which picks the starting controller from
 * _firstController. After that, pickups, collisions, keyboard input and messenger events feed
 * SetItemPickedUp, SetCollided, SwitchMode and the boost and magnet actions. An unshielded
 * collision crumples the ideal plane, a further hit drops it into ball mode, and a revive or kami
 * gem brings it back to plane mode. Token, boost and magnet counts are loaded from DB and shown on
 * the HUD, and the static direction sets the heading each time the mode changes.
 */
using UnityEngine;
using System.Collections;
using System;

public class Player : MonoBehaviour
{
    public enum PlayerMode
    {
        PLAYER_MODE_PLANE,
        PLAYER_MODE_BALL,
        PLAYER_MODE_BOAT
  }

    private enum PlaneMode
    {
        CRUMPLED_STATE = 3,
        IDEAL_STATE
  }

    public enum MOVE_DIRECTION
    {
        FORWARD,
        LEFT,
        RIGHT,
        WARDASH
    }

    /// <summary>
    /// Set to true by each collision that gets past the 0.5 second debounce in SetCollided.
    /// </summary>
    public bool _CollisionDetected = false;

    public PlaneController _planeController;

    public BallController _ballController;

    /// <summary>
    /// Typed as BallController but used as the boat mode controller; it may be left null, and the
    /// uses outside boat mode check for null first.
    /// </summary>
    public BallController _boatController;

    /// <summary>
    /// Reset starts each run in this mode, and Space in Update toggles between this and
    /// _secondController.
    /// </summary>
    public PlayerMode _firstController = PlayerMode.PLAYER_MODE_PLANE;

    public PlayerMode _secondController = PlayerMode.PLAYER_MODE_BALL;

    public AudioClip _sfxEnterBallMode = null;

    public AudioClip _sfxEnterPlaneMode = null;

    public AudioClip _sfxPickupBoost = null;

    public AudioClip _sfxPickupToken = null;

    public AudioClip _sfxPlaneCollide = null;

    public AudioClip _sfxBallCollide = null;

    public AudioClip _sfxPickupMagnet = null;

    public AudioClip _sfxPickupWrapDash = null;

    public ParticleSystem _particleEnterBallMode = null;

    public ParticleSystem _particleEnterPlaneMode = null;

    /// <summary>
    /// Each system in this array is restarted at the shifted pickup position when a fold token is
    /// collected.
    /// </summary>
    public ParticleSystem[] _particlePickupToken = null;

    public ParticleSystem _particlePickupBoost = null;

    [SerializeField] private ParticleSystem[] _particleMagnet;
    [SerializeField] private ParticleSystem[] _particleKamiGem;
    [SerializeField] private ParticleSystem[] _particleBoost;
    public ParticleSystem _particlePlaneCollide = null;

    public ParticleSystem _particleBallCollide = null;

    private float ballModeDuration = 0;
    public PanelLogicHUD _panelLogicHud;
    public GameObject PanelPause;

    /// <summary>
    /// Overwritten with the plane's name whenever a PLANE_SELECTED message arrives.
    /// </summary>
    public string _currentPlaneName = "Original";

    public static string id = "Player";

    /// <summary>
    /// Static, so all Player instances share it; SwitchMode and SwitchToCrumpledMode read it
    /// through direction to set the yaw of the incoming controller.
    /// </summary>
    public static MOVE_DIRECTION _direction = MOVE_DIRECTION.FORWARD;
    /// <summary>
    /// Time of the previous fold token, compared against the next one for the 3 second score
    /// multiplier.
    /// </summary>
    private float _timeWhenLastTokenCollected = 0f;
    public bool _activateMagnetEffect = false;

    /// <summary>
    /// Stays ideal until an unshielded plane or boat collision crumples it; a SwitchMode into plane
    /// mode restores it.
    /// </summary>
    private PlaneMode _planeMode = PlaneMode.IDEAL_STATE;

    private PlayerMode _playerMode;

    /// <summary>
    /// The controller that currently drives the player. The position property and the collision
    /// report both read it, so Reset must assign it before either is used.
    /// </summary>
    private BaseController _activeController = null;

    private SpeedModifier _speedModifier = new SpeedModifier();

    /// <summary>
    /// Persistent token balance, loaded from DB by Reset and updateStats, while _numTokensInOnePlay
    /// only counts fold token pickups.
    /// </summary>
    private int _numTokens = 0;
    private int _numTokensInOnePlay = 0;
    private int MAX_TOKENS = GameConstants.MAX_TOKENS;
    /// <summary>
    /// Refilled to MAX_TOKENS by Reset and on entering plane mode; each plane or boat collision
    /// outside token chase mode takes one away, and it is clamped at zero.
    /// </summary>
    private float _PlayerPower = 0;


    private float _currentPowerMultiplier = 1; //multiplier retrieved from the current selected planes info
    /// <summary>
    /// SetCollided recomputes this on every plane or boat hit just before SwitchToCrumpledMode
    /// reads it; while it is true the hit does not crumple the plane.
    /// </summary>
    private bool _invincible = true;
    private int _numMagnetCoinCollected = 0;
    private int _numBoostCoinCollected = 0;
    private int _score = 0;

    private bool _frozen = false;
    /// <summary>
    /// Seconds since the last processed collision. Update grows it and each collision zeroes it,
    /// and ball collisions only slow the player once it exceeds
    /// GameConstants.COLLISION_TOLERANCE_TIME.
    /// </summary>
    private float _timeSinceLastCollided = 0f;
    /// <summary>
    /// Chase mode timers: one counts toward the next base speed raise, the other toward the next
    /// token drain.
    /// </summary>
    private float _timerToIncreaseBaseSpeed = 0f;
    private float _timerToDecreaseTokens = 0f;
    /// <summary>
    /// Each chase mode speed raise in Update uses up one, so the base velocity is raised at most
    /// ten times.
    /// </summary>
    private int maxSpeedUp = 10;

    private GameLogic _gameLogic;
    public GameObject _revivebutton;
    /// <summary>
    /// Time of the last collision SetCollided processed; later hits within 0.5 seconds are ignored.
    /// </summary>
    private float _CollisionTime;
    /// <summary>
    /// KamiGemUsed sets this, and every SwitchMode that gets past its early return clears it at the
    /// end. While it is set, leaving ball mode places the plane without taking over the ball's
    /// velocity.
    /// </summary>
    private bool revive;
    public Transform playerOffsetRoot;

    void Awake()
    {
        // Registers this instance under the static id "Player" so other objects can look it up.
        InstantiatorManager.RegisterInstance(id, this);

        // android isn't setting vsync off in build settings, which causes 30fps on some backends, so override with this:
        Application.targetFrameRate = 300;

        // DB is set up before anything reads it, because both Reset at the end of this method and
        // Start read keys.
        DB.SetDB();

        // Tells components on this object that ball mode is current; DontRequireReceiver avoids an
        // error when nothing handles ChangePlayerMode.
        SendMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_BALL, SendMessageOptions.DontRequireReceiver);

        // Found by object name, so the scene must contain an object called GameLogic; SetCollided,
        // SwitchMode and Update all depend on it.
        _gameLogic = GameObject.Find("GameLogic").GetComponent("GameLogic") as GameLogic;

        Util.Assert(_planeController != null, "_planeController != null");
        Util.Assert(_ballController != null, "_ballController != null");
        Util.Assert(_sfxEnterBallMode != null, "_sfxEnterBallMode != null");
        Util.Assert(_sfxEnterPlaneMode != null, "_sfxEnterPlaneMode != null");
        Util.Assert(_sfxPickupBoost != null, "_sfxPickupBoost != null");
        Util.Assert(_sfxPickupToken != null, "_sfxPickupToken != null");
        Util.Assert(_sfxPlaneCollide != null, "_sfxPlaneCollide != null");
        Util.Assert(_sfxBallCollide != null, "_sfxBallCollide != null");
        Util.Assert(_sfxPickupMagnet != null, "_sfxPickupMagnet != null");
        Util.Assert(_sfxPickupWrapDash != null, "_sfxPickupWrapDash != null");
        Util.Assert(_particleEnterBallMode != null, "_particleEnterBallMode != null");
        Util.Assert(_particleEnterPlaneMode != null, "_particleEnterPlaneMode != null");
        Util.Assert(_particlePickupBoost != null, "_particlePickupBoost != null");
        Util.Assert(_particlePickupToken != null, "_particlePickupToken != null");
        Util.Assert(_particlePlaneCollide != null, "_particlePlaneCollide != null");
        Util.Assert(_particleBallCollide != null, "_particleBallCollide != null");

        // Every controller receives _speedModifier, which this class later sets for boosts and
        // collision slowdowns and resets each run.
        _planeController.SetSpeedModifier(_speedModifier);
        _ballController.SetSpeedModifier(_speedModifier);

        if (_boatController != null)
        {
            _boatController.SetSpeedModifier(_speedModifier);
        }


        _planeController._SonicBoom.SetActive(false);
        // Finds the plane, crumpled plane and glow objects by hierarchy path before
        // GetAllPlanemesh runs.
        _planeController._planeObject = GameObject.Find("PlaneController/plane");
        _planeController._crumbledPlaneObject = GameObject.Find("PlaneController/CPlane");
        _planeController._planeGlowObject = GameObject.Find("PlaneController/Paper_Plane_01_Glow");
        _planeController.GetAllPlanemesh();

        // Reset assigns the active controller, so the position property only works after this
        // call.
        Reset();
    }

    public PlayerMode playerMode
    {
        get { return _playerMode; }
    }

    public BaseController activeController
    {
        get { return _activeController; }
    }

    public SpeedModifier speedModifier
    {
        get { return _speedModifier; }
    }

    public int numTokens
    {
        get { return _numTokens; }
    }

    public float PlayerPower
    {
        set { _PlayerPower = value; }
        get { return _PlayerPower;  }
    }


    public int score
    {
        get { return _score; }
    }

    public Vector3 position
    {
        // Reads the active controller, so it is only usable after Reset has assigned one.
        get { return _activeController.transform.position; }
    }

    void Start()
    {
        // Loads the saved magnet and boost counts and shows them on the HUD.
        _numMagnetCoinCollected = DB.getIntForKey("KEY_FOR_NO_OF_MAGNET_COINS");
        _panelLogicHud.SetMagnetCount(_numMagnetCoinCollected);

        _numBoostCoinCollected = DB.getIntForKey("KEY_FOR_NO_OF_BOOST_COINS");
        _panelLogicHud.SetBoostCount(_numBoostCoinCollected);



        // Listeners added here are removed in OnDestroy, so the messenger does not call back into
        // a destroyed Player.
        Messenger.AddListener<bool>("PlayerMessage.KAMI_GEM_USED", KamiGemUsed);
        Messenger.AddListener<string>("GameMessage.UPDATE_STATS", updateStats);
        Messenger.AddListener<PlaneInfo>("GameMessage.PLANE_SELECTED", _handlePlaneSelected);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<bool>("PlayerMessage.KAMI_GEM_USED", KamiGemUsed);
        Messenger.RemoveListener<string>("GameMessage.UPDATE_STATS", updateStats);
        Messenger.RemoveListener<PlaneInfo>("GameMessage.PLANE_SELECTED", _handlePlaneSelected);
    }

    void updateStats(string type)
    {
        // Reloads all three counts from DB whatever type string arrives; the HUD counts are not
        // updated here.
        _numTokens = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS");
        _numBoostCoinCollected = DB.getIntForKey("KEY_FOR_NO_OF_BOOST_COINS");
        _numMagnetCoinCollected = DB.getIntForKey("KEY_FOR_NO_OF_MAGNET_COINS");
    }

    // called by game logic at beginning of run
    public void Reset()
    {
        // Restores FlightTrigger's static positions. SwitchMode compares the offset root against
        // lastPos when leaving ball mode.
        FlightTrigger.lastPos = new Vector3(0, 0.8f, 0);
        FlightTrigger.collisionZoneOffset = Vector3.zero;

        _frozen = false;

        _planeMode = PlaneMode.IDEAL_STATE;
        _playerMode = _firstController;
        switch (_playerMode)
        {
            case PlayerMode.PLAYER_MODE_PLANE:
                _activeController = _planeController;
                break;

            case PlayerMode.PLAYER_MODE_BALL:
                _activeController = _ballController;
                break;

            case PlayerMode.PLAYER_MODE_BOAT:
                _activeController = _boatController;
                break;
        }

        // Turns on the starting controller's GameObject before the per-mode setup below.
        _activeController.gameObject.active = true;

        _speedModifier.Reset();

        // For the starting mode, resets and shows that controller and hides the others; the boat
        // controller is only touched when it is assigned.
        switch (_playerMode)
        {
            case PlayerMode.PLAYER_MODE_PLANE:
                _planeController.Reset();
                _planeController.ActivateObjectAndChildren(true);
                _planeController.ActivePurchsedPlaneMeshAtIndex(0);
                if (_planeController._magneticGlowMesh != null)
                {
                    _planeController._magneticGlowMesh.SetActive(false);
                }
                _planeController._SonicBoom.SetActive(false);
                _ballController.DeactivateObjectAndChildren(false);

                if (_boatController != null)
                {
                    _boatController.DeactivateObjectAndChildren(true);
                }
                break;

            case PlayerMode.PLAYER_MODE_BALL:
                _ballController.Reset();

                _planeController.DeactivateObjectAndChildren(true);
                _ballController.ActivateObjectAndChildren(true);

                if (_boatController != null)
                {
                    _boatController.DeactivateObjectAndChildren(true);
                }
                break;

            case PlayerMode.PLAYER_MODE_BOAT:
                _boatController.Reset();
                _planeController.DeactivateObjectAndChildren(true);
                _ballController.DeactivateObjectAndChildren(false);
                _boatController.ActivateObjectAndChildren(true);
                break;
        }
        // The token balance comes from DB each run, while power starts full and the score and
        // collision timer start at zero.
        _numTokens = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS");
        _PlayerPower = MAX_TOKENS;


        _score = 0;
        _timeSinceLastCollided = 0f;
    }

    // called by game logic just after death sequence starts
    public void Freeze()
    {
        // Freeze and Unfreeze must alternate, and the asserts check the flag. While frozen, Update
        // stops right after the ball mode timer, and the plane and ball controllers are disabled.
        Util.Assert(_frozen == false, "_frozen == false");
        _frozen = true;

        _ballController.enabled = false;
        _planeController.enabled = false;
    }

    public void Unfreeze()
    {
        Util.Assert(_frozen == true, "_frozen == true");
        _frozen = false;

        _ballController.enabled = true;
        _planeController.enabled = true;
    }

    // called by TriggerOnEnter after pick up
    public void SetItemPickedUp(string type, Vector3 position)
    {
        // The six pickup types share the ITEM_PICKED_UP broadcast at the end; close_pass returns
        // before that broadcast, and any other type throws.
        if (type == "fold_token" || type == "boost_token" || type == "boost_magnet" || type == "wardash" || type == "kami_gem" || type == "boost_multiplier")   // fold
        {
            if (type == "fold_token")
            {
                int tokenMultiplier = 1;
                // Example: a token at 10.0 s following one at 8.5 s is within 3 seconds and scores
                // 8 times SCORE_PER_FOLD_TOKEN, while one at 12.0 s following 8.5 s scores once.
                if ((Time.time - _timeWhenLastTokenCollected) < 3f)
                {
                    tokenMultiplier = 8;
                }
                _timeWhenLastTokenCollected = Time.time;
                _numTokens++;
                numTokensInOnePlay++;

                // Collecting enough tokens while in ball mode offers the revive at once.
                if (_numTokens >= GameConstants.BALL_REVIVE_COST && _playerMode == PlayerMode.PLAYER_MODE_BALL)
                {
                    _revivebutton.SetActive(true);
                }

                _score += GameConstants.SCORE_PER_FOLD_TOKEN * tokenMultiplier;
                SoundManager.Instance.PlaySound(_sfxPickupToken, null);
                // Effects play 2 units further along z than the pickup; position is a Vector3
                // passed by value, so the caller's vector is unchanged.
                position.z += 2f;
                foreach (var effect in _particlePickupToken)
                {
                    PlayEffect(effect, position);
                }
            }
            else if (type == "boost_token")
            {
                SoundManager.Instance.PlaySound(_sfxPickupWrapDash, null);

                _numBoostCoinCollected++;
                _panelLogicHud.SetBoostCount(_numBoostCoinCollected);

                _score += GameConstants.SCORE_PER_BOOST_TOKEN;
                position.z += 2f;
                foreach (var effect in _particleBoost)
                {
                    PlayEffect(effect, position);
                }
            }
            else if (type == "boost_multiplier")
            {
                // Only the sound and effects, at the unshifted position; no count or score
                // changes.
                SoundManager.Instance.PlaySound(_sfxPickupWrapDash, null);

                foreach (var effect in _particleBoost)
                {
                    PlayEffect(effect, position);
                }

            }
            else if (type == "kami_gem")
            {

                // This type plays only its effects, with no sound, count or score change.
                position.z += 2f;

                foreach (var effect in _particleKamiGem)
                    PlayEffect(effect, position);
            }

            else
            {
                // Both boost_magnet and wardash reach this branch, and each adds one magnet charge
                // and SCORE_PER_BOOST_MAGNET.
                SoundManager.Instance.PlaySound(_sfxPickupMagnet, null);

                _numMagnetCoinCollected++;
                _panelLogicHud.SetMagnetCount(_numMagnetCoinCollected);

                _score += GameConstants.SCORE_PER_BOOST_MAGNET;
                position.z += 2f;
                foreach (var effect in _particleMagnet)
                {
                    PlayEffect(effect, position);
                }
            }
        }
        else if (type == "close_pass")
        {
            // A close pass adds 10 points and notifies listeners, but skips the ITEM_PICKED_UP
            // broadcast.
            _score += 10;
            Messenger.Broadcast<string>("PlayerEffects.GOT_A_CLOSE_PASS", "PlayerEffects.GOT_A_CLOSE_PASS");
            return;
        }
        else
        {
            throw new UnityException("Unknown item type!");
        }

        Messenger.Broadcast<string>("PlayerMessage.ITEM_PICKED_UP", "PlayerMessage.ITEM_PICKED_UP");
    }

    // called by collider trigger after colliding into obstacle
    public void SetCollided(string type, CollidableObject obj)
    {
        // Debounce: a hit within 0.5 s of the last processed one is dropped entirely, including
        // the controller report.
        if ((Time.time - _CollisionTime) < 0.5)
        {
            return;
        }
        _CollisionTime = Time.time;

        // Effects use the player's position shifted 2 units on z, not the obstacle's position.
        Vector3 particlePosition = position;
        particlePosition.z += 2f;
        PlayEffect(_particlePlaneCollide, particlePosition);
        _CollisionDetected = true;

        // In chase mode with obstacle goals any hit ends the game, and execution still falls
        // through to ReportCollision below.
        if (_gameLogic.gameMode.Equals(GameMode.ChaseMode) && _gameLogic.chaseModeGoals.Equals(ChaseModeGoals.Obstacles))
        {
            _gameLogic.gameState = GameState.HITSOMETHING;
            _gameLogic.EndGame(GameState.HITSOMETHING);
        }
        else
            if (_playerMode == PlayerMode.PLAYER_MODE_PLANE || _playerMode == PlayerMode.PLAYER_MODE_BOAT)
            {
                SoundManager.Instance.PlaySound(_sfxPlaneCollide, null);
                PlayEffect(_particlePlaneCollide, particlePosition);

                // In chase mode with token goals collisions cost no power; in every other case one
                // point of power is lost, never going below zero.
                if (_gameLogic.gameMode.Equals(GameMode.ChaseMode) && _gameLogic.chaseModeGoals.Equals(ChaseModeGoals.Tokens))
                {
                }
                else
                {
                    _PlayerPower--;
                    if (_PlayerPower < 0)
                    {
                        _PlayerPower = 0;
                    }
                }
                Messenger.Broadcast<string>("PlayerMessage.TOKENS_REDUCED", "PlayerMessage.TOKENS_REDUCED");
                // Example: a plane with a multiplier of 4 hit during an active speed modifier
                // stays invincible and keeps its ideal state, but with a multiplier of 3, or no
                // active modifier, it crumples.
                if (_currentPowerMultiplier > 3 && _speedModifier.active)
                {
                    _invincible = true;
                }
                else
                {
                    _invincible = false;
                }



                // The first unshielded hit crumples the plane, and a hit while already crumpled
                // drops to ball mode whatever the invincibility.
                if (_planeMode == PlaneMode.IDEAL_STATE)
                {
                    SwitchToCrumpledMode(PlaneMode.CRUMPLED_STATE, obj.MoveTowards);
                }
                else if (_planeMode == PlaneMode.CRUMPLED_STATE)
                {
                    SwitchMode(PlayerMode.PLAYER_MODE_BALL);
                }
            }

            else
                if (_timeSinceLastCollided > GameConstants.COLLISION_TOLERANCE_TIME && type != "wall")
                {
                    // Ball mode: only hits that come after the tolerance window and are not
                    // against a wall give the sound, effect and slowdown.
                    SoundManager.Instance.PlaySound(_sfxBallCollide, null);

                    PlayEffect(_particleBallCollide, particlePosition);

                    Messenger.Broadcast<string>("PlayerMessage.TOKENS_REDUCED", "PlayerMessage.TOKENS_REDUCED");

                    _speedModifier.Set(GameConstants.COLLISION_SLOWDOWN_MULTIPLIER, GameConstants.COLLISION_SLOWDOWN_ATTACK_TIME, GameConstants.COLLISION_SLOWDOWN_SUSTAIN_TIME, GameConstants.COLLISION_SLOWDOWN_DECAY_TIME, _currentPowerMultiplier);
                }


        // Every collision past the debounce is reported to the controller that is active after any
        // switch above, and zeroes the tolerance timer, so wall hits in ball mode also restart the
        // window.
        _activeController.ReportCollision(obj);
        _timeSinceLastCollided = 0f;
    }

    public void resetDeathScreen()
    {
        _panelLogicHud.DisableDeathEffect();
    }

    // called by TriggerOnEnterObstacle and by IInputbegan
    public void SwitchMode(PlayerMode mode)
    {
        // Returns early only when the player is already in that mode with the plane in its ideal
        // state, so asking for plane mode while crumpled restores the plane.
        if (_playerMode == mode && _planeMode == PlaneMode.IDEAL_STATE)
        {
            return;
        }
        PlayerMode _oldMode = _playerMode;
        _playerMode = mode;


        // Effects are placed 2 units ahead on z of the controller that was active before the
        // switch.
        Vector3 particlePosition = position;
        particlePosition.z += 2f;
        switch (mode)
        {
            case PlayerMode.PLAYER_MODE_PLANE:
                // offset position based off collider offset
                if (_oldMode == PlayerMode.PLAYER_MODE_BALL && playerOffsetRoot.position != FlightTrigger.lastPos)
                {
                    playerOffsetRoot.localPosition = FlightTrigger.lastPos;
                }
                if (_oldMode == PlayerMode.PLAYER_MODE_BALL)
                {
                    _planeController.transform.position = _ballController.transform.position;
                }

                _planeMode = PlaneMode.IDEAL_STATE;
                // Clears only the FreezeRotationY bit on the ball's Rigidbody and keeps its other
                // constraints.
                _ballController.GetComponent<Rigidbody>().constraints = _ballController.GetComponent<Rigidbody>().constraints & ~RigidbodyConstraints.FreezeRotationY;

                // SendMessage reaches components on this object, and BroadcastMessage also reaches
                // its children.
                SendMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_PLANE, SendMessageOptions.DontRequireReceiver);
                BroadcastMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_PLANE, SendMessageOptions.DontRequireReceiver);
                SoundManager.Instance.PlaySound(_sfxEnterPlaneMode, null);

                PlayEffect(_particleEnterPlaneMode, particlePosition);

                _activeController = _planeController;

                // LEFT, RIGHT and FORWARD give yaws of 270, 90 and 0 degrees. RIGHT also takes the
                // saved path z, and FORWARD takes the saved path x only when it is above zero.
                if (direction == MOVE_DIRECTION.LEFT)
                    _planeController.transform.eulerAngles = new Vector3(0, 270, 0);
                else if (direction == MOVE_DIRECTION.RIGHT)
                {
                    _planeController.transform.eulerAngles = new Vector3(0, 90, 0);

                    _planeController.pathPos = new Vector3(_planeController.pathPos.x, _planeController.pathPos.y, BaseController._savePathPos.z);
                }
                else if (direction == MOVE_DIRECTION.FORWARD)
                {
                    _planeController.transform.eulerAngles = new Vector3(0, 0, 0);
                    if (BaseController._savePathPos.x > 0)
                    {
                        _planeController.pathPos = new Vector3(BaseController._savePathPos.x, _planeController.pathPos.y, _planeController.pathPos.z);
                    }
                }

                _planeController.ActivateObjectAndChildren(true);
                _planeController.ActivePurchsedPlaneMeshAtIndex(0);
                if (_oldMode == PlayerMode.PLAYER_MODE_BALL)
                {

                    // With revive set, the plane only takes the ball's position; otherwise it also
                    // takes over the ball's current velocity.
                    if (revive)
                    {
                        _planeController.SetPlanePosition(_ballController.transform.localPosition);
                    }
                    else
                    {
                        _planeController.SetState(_ballController.transform.localPosition, _ballController.currentVelocity);
                    }
                    _ballController.DeactivateObjectAndChildren(false);
                    resetDeathScreen();
                    _revivebutton.SetActive(false);
                }

                if (_planeController._magneticGlowMesh != null)
                {
                    _planeController._magneticGlowMesh.SetActive(false);
                }

                // Entering plane mode refills power to MAX_TOKENS.
                _PlayerPower = MAX_TOKENS;
                break;

            case PlayerMode.PLAYER_MODE_BALL:

                // if we come from plane init transform
                if (_oldMode == PlayerMode.PLAYER_MODE_PLANE)
                {
                    // Coming from plane mode, the ball starts where the plane was.
                    _ballController.transform.position = _planeController.transform.position;
                }

                if (direction == MOVE_DIRECTION.LEFT)
                    _ballController.transform.eulerAngles = new Vector3(0, 270, 0);
                else if (direction == MOVE_DIRECTION.RIGHT)
                    _ballController.transform.eulerAngles = new Vector3(0, 90, 0);
                else if (direction == MOVE_DIRECTION.FORWARD)
                    _ballController.transform.eulerAngles = new Vector3(0, 0, 0);

                SendMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_BALL, SendMessageOptions.DontRequireReceiver);
                BroadcastMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_BALL, SendMessageOptions.DontRequireReceiver);
                SoundManager.Instance.PlaySound(_sfxEnterBallMode, null);

                PlayEffect(_particleEnterBallMode, particlePosition);

                // RIGHT takes the saved path z, and FORWARD takes the saved path x whenever it is
                // nonzero, including negative values.
                if (direction == MOVE_DIRECTION.RIGHT)
                {
                    _ballController.pathPos = new Vector3(_ballController.pathPos.x, _ballController.pathPos.y, BaseController._savePathPos.z);
                }
                if (direction == MOVE_DIRECTION.FORWARD && BaseController._savePathPos.x != 0)
                {
                    _ballController.pathPos = new Vector3(BaseController._savePathPos.x, _ballController.pathPos.y, _ballController.pathPos.z);
                }

                // The ball's state and path position come from the plane controller whatever the
                // previous mode was.
                _ballController.SetState(_planeController.transform.localPosition, _planeController.currentVelocity);

                _ballController.setPathPos(_planeController.pathPos);

                _ballController.ActivateObjectAndChildren(false);
                // Runs before the reassignment below, so it hides the controller that was active
                // before the switch.
                _activeController.DeactivateObjectAndChildren(true);

                _activeController = _ballController;
                _activeController.enabled = true;


                // revive button logic
                if (_numTokens >= GameConstants.BALL_REVIVE_COST || Application.isEditor)
                {
                    _revivebutton.SetActive(true);
                }
                _panelLogicHud._GameOverhandler.SetActive(true);

                break;


            case PlayerMode.PLAYER_MODE_BOAT:
                // Boat mode sets the game state back to running and announces the mode like the
                // other cases.
                _gameLogic.setGameState(GameState.RUNNING);
                SendMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_BOAT, SendMessageOptions.DontRequireReceiver);
                BroadcastMessage("ChangePlayerMode", PlayerMode.PLAYER_MODE_BOAT, SendMessageOptions.DontRequireReceiver);
                SoundManager.Instance.PlaySound(_sfxEnterBallMode, null);

                PlayEffect(_particleEnterBallMode, particlePosition);
                _boatController.ActivateObjectAndChildren(true);
                // Copies state from the controller that is still active and then hides it; this
                // order matters because _activeController is only reassigned afterwards.
                _boatController.SetState(_activeController.transform.localPosition, _activeController.currentVelocity);
                _activeController.DeactivateObjectAndChildren(true);

                _activeController = _boatController;
                resetDeathScreen();
                break;
            default:
                throw new UnityException("Must not happen!");
        }
        // Clears the flag, so a kami gem revive only affects this one switch.
        revive = false;
    }

    public static MOVE_DIRECTION direction
    {
        // Static accessor over _direction, read by both mode switch paths for the heading.
        get { return _direction; }
        set { _direction = value; }
    }

    private void SwitchToCrumpledMode(PlaneMode mode, string moveTowards)
    {
        // Nothing happens if the plane is already in the requested state or while _invincible is
        // set. Only CRUMPLED_STATE is handled, and any other value throws.
        if (_planeMode == mode)
        {
            return;
        }

        Vector3 particlePosition = position;
        particlePosition.z += 2f;

        if (!_invincible)
        {
            _planeMode = mode;
            switch (mode)
            {
                case PlaneMode.CRUMPLED_STATE:
                    {
                        // Keeps the game running, plays the plane sound and makes the plane
                        // active, then applies the same direction heading and path rules as
                        // SwitchMode.
                        _gameLogic.setGameState(GameState.RUNNING);

                        SoundManager.Instance.PlaySound(_sfxEnterPlaneMode, null);

                        PlayEffect(_particleEnterPlaneMode, particlePosition);

                        _activeController = _planeController;

                        if (direction == MOVE_DIRECTION.LEFT)
                            _planeController.transform.eulerAngles = new Vector3(0, 270, 0);
                        else if (direction == MOVE_DIRECTION.RIGHT)
                        {
                            _planeController.transform.eulerAngles = new Vector3(0, 90, 0);
                            _planeController.pathPos = new Vector3(_planeController.pathPos.x, _planeController.pathPos.y, BaseController._savePathPos.z);
                        }
                        else if (direction == MOVE_DIRECTION.FORWARD)
                        {
                            _planeController.transform.eulerAngles = new Vector3(0, 0, 0);
                            if (BaseController._savePathPos.x > 0)
                            {
                                _planeController.pathPos = new Vector3(BaseController._savePathPos.x, _planeController.pathPos.y, _planeController.pathPos.z);
                            }
                        }

                        // Swaps in the crumpled mesh, passes the obstacle's MoveTowards value to
                        // planeCollided, and hides the magnet glow on the crumpled plane.
                        _planeController.ActiveCrumbledPlaneMeshAtIndex(0);
                        _planeController.planeCollided(moveTowards);

                        if (_planeController._magneticGlowMesh != null)
                        {
                            _planeController._magneticGlowMesh.SetActive(false);
                        }
                        break;
                    }
                default:
                    {
                        throw new UnityException("Must not happen!");
                    }
            }
        }
    }

    // called by TapGesture after SwipeRight
    public void ActivateSpeedBoost()
    {
        // With no boost charges left, it broadcasts a speed upsell and returns without changing
        // anything.
        if (_numBoostCoinCollected <= 0)
        {
            Messenger.Broadcast<string>("GameMessage.OUT_OF_ITEM_UPSELL","speed");
            return;
        }
        // Reads the multiplier fresh from the saved selected plane index, which replaces any value
        // set by the last PLANE_SELECTED message.
        _currentPowerMultiplier = PlaneIdentifier.GetPowerMultiplier(PlaneIdentifier.GetIDsEnum(DB.getIntForKey("KEY_FOR_INDEX_OF_SELECTED_PLANE")));

        _speedModifier.Set(GameConstants.SPEED_BOOST_MULTIPLIER, GameConstants.SPEED_BOOST_ATTACK_TIME, GameConstants.SPEED_BOOST_SUSTAIN_TIME, GameConstants.SPEED_BOOST_DECAY_TIME, _currentPowerMultiplier);

        SoundManager.Instance.PlaySound(_sfxPickupBoost, null);
        // Passing false keeps the boost effect where it already is, instead of moving it to the
        // player.
        PlayEffect(_particlePickupBoost, position, false);

        _numBoostCoinCollected--;
        _panelLogicHud.SetBoostCount(_numBoostCoinCollected);
        Messenger.Broadcast("PlayerMessage.SPEED_BOOST_USED");
    }

    // called by TapGesture after SwipeLeft
    public void ActivateMagnet()
    {
        if (_numMagnetCoinCollected <= 0)
        {
            Messenger.Broadcast<string>("GameMessage.OUT_OF_ITEM_UPSELL","magnet");
            return;
        }
        // Without a glow mesh on the plane controller the magnet is not activated and no charge is
        // spent.
        if (_planeController._magneticGlowMesh == null)
        {
            return;
        }

        // The glow only shows in plane mode, but the flag is set and a charge is spent in any
        // mode.
        if (_playerMode == PlayerMode.PLAYER_MODE_PLANE)
        {
            _planeController._magneticGlowMesh.SetActive(true);
        }
        _activateMagnetEffect = true;

        _numMagnetCoinCollected--;
        _panelLogicHud.SetMagnetCount(_numMagnetCoinCollected);
        Messenger.Broadcast("PlayerMessage.MAGNET_COIN_USED");
    }

    private void ActivateMagnetBoost()
    {
        // Only plays the boost pickup sound.
        SoundManager.Instance.PlaySound(_sfxPickupBoost, null);
    }

    private void PlayEffect(ParticleSystem effect, Vector3 position, bool updatePosition = true)
    {
        // Asserts the effect exists. Stopping first makes each call restart the effect from the
        // beginning, even if it is still playing.
        Util.Assert(effect != null, "effect != null");

        effect.Stop();
        if (updatePosition)
            effect.transform.position = position;
        effect.Play();
    }

    void Update()
    {
        // ballModeDuration counts seconds spent in ball mode outside pause and is reset in plane
        // or boat mode. It runs before the frozen check, so it keeps counting while frozen.
        if (playerMode == PlayerMode.PLAYER_MODE_PLANE || playerMode == PlayerMode.PLAYER_MODE_BOAT)
        {
            ballModeDuration = 0;
        }
        else if (playerMode == PlayerMode.PLAYER_MODE_BALL && _gameLogic.gameState != GameState.PAUSED)
        {
            ballModeDuration += Time.deltaTime;
        }
        if (_frozen)
            return;

        if (_gameLogic.gameMode.Equals(GameMode.ChaseMode))
        {
            _timerToIncreaseBaseSpeed += Time.deltaTime;

            // Chase mode: every 10 seconds the base velocity gains a quarter of itself (for
            // example, 20 becomes 25) and is pushed to the controller through SetState.
            if (_timerToIncreaseBaseSpeed >= 10f && maxSpeedUp > 0)
            {
                _timerToIncreaseBaseSpeed = 0f;

                activeController._baseVelocity = activeController._baseVelocity + ((activeController._baseVelocity * 25) / 100);
                activeController.SetState(activeController.transform.localPosition, activeController._baseVelocity);

                maxSpeedUp--;
            }

            if (_gameLogic.chaseModeGoals.Equals(ChaseModeGoals.Tokens))
            {
                // With token goals, one token is taken each time more than 0.1 s has built up.
                // Because the timer resets to zero, that is at most one token per frame and
                // roughly ten per second.
                _timerToDecreaseTokens += Time.deltaTime;

                if (_timerToDecreaseTokens > 0.1f)
                {
                    _timerToDecreaseTokens = 0f;
                    _numTokens--;
                }
            }
        }

        _timeSinceLastCollided += Time.deltaTime;

        // Keyboard shortcuts: B uses a speed boost, and Space toggles between the two configured
        // modes.
        if (Input.GetKeyUp(KeyCode.B))
        {
            ActivateSpeedBoost();
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            if (_playerMode == _firstController)
            {
                SwitchMode(_secondController);
            }
            else
            {
                SwitchMode(_firstController);
            }
        }
    }

    IEnumerator endSonicBoom()
    {
        // Hides the plane's sonic boom object two seconds after the coroutine starts.
        yield return new WaitForSeconds(2);
        _planeController._SonicBoom.SetActive(false);
    }

    void RevivePressed()
    {
        // In ball mode with enough tokens, it spends BALL_REVIVE_COST, saves the balance to DB,
        // hides the game over panel, returns to plane mode and broadcasts the remaining balance. A
        // short balance in ball mode triggers a coin upsell, and in other modes nothing happens.
        if (_playerMode == PlayerMode.PLAYER_MODE_BALL && numTokens >= GameConstants.BALL_REVIVE_COST)
        {
            _numTokens -= GameConstants.BALL_REVIVE_COST;
            DB.setIntForKey(_numTokens, "KEY_FOR_NO_OF_TOKEN_COINS");
            _panelLogicHud._GameOverhandler.SetActive(false);
            SwitchMode(PlayerMode.PLAYER_MODE_PLANE);
            _revivebutton.gameObject.SetActive(false);
            Messenger.Broadcast<int>("PlayerMessage.PLAYER_REVIVED",_numTokens);
        }
        else
            if (_playerMode == PlayerMode.PLAYER_MODE_BALL)
            {
                Messenger.Broadcast<string>("GameMessage.OUT_OF_ITEM_UPSELL","coins");
            }
    }

    public void CheckReviveStatus()
    {
        // Shows the revive button only in ball mode with a balance that covers BALL_REVIVE_COST,
        // and hides it otherwise.
        if (_playerMode == PlayerMode.PLAYER_MODE_BALL && numTokens >= GameConstants.BALL_REVIVE_COST)
        {
            _revivebutton.gameObject.SetActive(true);
        }
        else
        {
            _revivebutton.gameObject.SetActive(false);
        }
    }

    public int numTokensInOnePlay
    {
        get { return _numTokensInOnePlay; }
        set { _numTokensInOnePlay = value; }
    }

    public float BallModeDuration
    {
        get { return ballModeDuration; }
        set { ballModeDuration = value; }
    }

    public void KamiGemUsed(bool revived)
    {
        // The flag must be set before RepairPlayer, because SwitchMode reads it when leaving ball
        // mode and clears it at the end.
        revive = revived;
        RepairPlayer();

        // Updates the camera only after the switch, so it follows the controller that is now
        // active.
        _gameLogic.ForcePlayerCameraPositionUpdate();
    }

    private void _handlePlaneSelected (PlaneInfo planeInfo)
    {
        // Stores the selected plane's name and power multiplier; the multiplier is later used by
        // collision invincibility and the slowdown.
        _currentPlaneName = PlaneIdentifier.GetName(planeInfo.id);
        _currentPowerMultiplier = planeInfo.powerMultiplier;
    }

    public void RepairPlayer()
    {

        // From a crumpled plane this restores the ideal state, and from ball mode it rebuilds the
        // plane at the ball's position.
        SwitchMode(PlayerMode.PLAYER_MODE_PLANE);
    }
}
