/*
 * Runs one checkpoint the player must reach before a countdown expires; each capture refills the
 * timer, moves the marker further ahead and updates the HUD, saved progress, score and mode
 * unlocks. Game state messages switch the update flag, so the timer and distance read-out only run
 * during active play. Both the next spacing and the new time grow with the capture count, and
 * digit meshes on the marker show the number of the marker being chased. Progress is written to
 * and read back from DB keys, and the move and pop-ups run later through Invoke rather than within
 * the capture frame.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(LODGroup))]
public class Marker : MonoBehaviour {
    public bool once=true;
   
    public bool pushback;
    public GameObject pushdown;
    public GameObject pushdown_friends;
    public GameObject _friends;
    private UILabel pushdownLabel;
    public FBImage _image ;
  
    [SerializeField]
    private string reachedMessage = "Marker %c !";
    [SerializeField]
    private string timeOutMessage = "Out of time";
    [SerializeField]
    private AudioClip notificationSound;
    [SerializeField]
    private GameObject[] displayObjects = new GameObject[4];
    [SerializeField]
    private Mesh[] countMeshes = new Mesh[10];
    [SerializeField]
    private float markerTimeHarakiri = 7.0f;

    /// <summary>
    /// The first marker is put 100 units ahead of the plane along z.
    /// </summary>
    private Vector3 spawnDistance = new Vector3(0f, 0f, 100f);
    private float timeToReachMarker = 22f;
    private int activationCount = 0;
    private int distance = 0;
    private float timeRemaining;
    /// <summary>
    /// Cleared in Start on a first launch, so the clock stays frozen until a capture in
    /// CalculateRemainingTime turns it back on.
    /// </summary>
    private bool updateTime = true;
    public Vector3 zoneOffset = Vector3.zero;
    private PlaneController planeController;
    private BallController ballController;
    private int prevDistance;
    /// <summary>
    /// Set only by StateChanged; while false, Update neither counts down nor refreshes the
    /// distance.
    /// </summary>
    private bool update = false;
    private GameObject playerObject;
    private Player player;
    /// <summary>
    /// Together with minTimeToCapture, ignores any trigger within 5 seconds of the last capture.
    /// </summary>
    private float lastCaptureTime = 0;
    private bool newMarkerAchieved = false;
    private int highestMarkerReached=0;
    private float minTimeToCapture = 5f;
    public string idStorage;
    /// <summary>
    /// Index into UIHandler.friends_marker; it is only ever set to 0 here, so the head of that list
    /// is checked.
    /// </summary>
    private int listheader=0;

    // Use this for initialization
    void Awake() {
        
        // The scene must contain objects with these exact names, or Find returns null and the
        // following calls throw.
        _image = GameObject.Find("FBImage_friends").GetComponent<FBImage>();
        _friends = GameObject.Find("FbfriendImage");
        _friends.SetActive(false);
       
       
        pushdown = GameObject.Find("pushdown");
        pushdownLabel = GameObject.Find("pushdown/Label").GetComponent<UILabel>();
        pushdown_friends = GameObject.Find("pushdown_friends");
        listheader = 0;

        Messenger.AddListener<string>("GameMessage.GAME_STARTED", StateChanged);
        Messenger.AddListener<string>("GameMessage.GAME_PAUSED", StateChanged);
        Messenger.AddListener<string>("GameMessage.GAME_RESUMED", StateChanged);
        Messenger.AddListener<string>("GameMessage.GAME_OVER", StateChanged);
        Messenger.AddListener<string>("GameMessage.GAME_ENDED", StateChanged);
        Messenger.AddListener<string>("GameMessage.GAME_TUTORIAL", StateChanged);
        Messenger.AddListener<string>("GameMessage.GAME_KAMISCREEN", StateChanged);
        Messenger.AddListener<Difficulty>("GameMessage.DIFFICULTY_CHANGED", DifficultyChanged);
        Messenger.AddListener<bool>("PlayerMessage.KAMI_GEM_USED", KamiGemUsed);
        // reset the notification
        DB.setIntForKey(0, "KEY_FOR_NEW_MARKER_ACHIEVED");
        DB.setIntForKey(0, "KEY_FOR_CURRENT_SCORE");
    }
    
    /// <summary>
    /// Relies on Awake having run; planeController and ballController must be found here before
    /// Update calls UpdateDistance.
    /// </summary>
    private void Start() {
        Util.Assert(notificationSound != null, "Marker sound not set");
        playerObject = GameObject.Find("Player");
        player = playerObject.GetComponent<Player>();
        Util.Assert(playerObject != null, "Marker could not retrieve player");
        planeController = playerObject.GetComponentsInChildren<PlaneController>(true)[0];
        ballController = playerObject.GetComponentsInChildren<BallController>(true)[0];
        Util.Assert(planeController != null, "Marker could not retrieve PlaneController from player");
        Util.Assert(ballController != null, "Marker could not retrieve BallController from player");
        // Only the plane's z is used, so the first marker sits on the centre line plus zoneOffset.
        Vector3 playerPos = new Vector3(0, 0, planeController.transform.position.z);
        PlaceMarker(spawnDistance + playerPos);
        timeRemaining = timeToReachMarker;
        DisplayTime(Mathf.CeilToInt(timeRemaining));

        foreach (GameObject obj in displayObjects) {
            obj.SetActive(true);
        }

        if (DB.getIntForKey("KEY_FOR_LAUNCH_FIRST_TIME") == 1) {
            updateTime = false;
        }

        highestMarkerReached = DB.getIntForKey("KEY_FOR_NO_OF_MARKER");
        UiManager.Instance._panelLogicHUD.UpdateHighestMarkerCount(highestMarkerReached);
        UiManager.Instance._panelLogicHUD.UpdateCurrentMarkerCount(0);
        UpdateDistance();

        unlockedExpert = (DB.getIntForKey("UNLOCKED_EXPERT_MODE") != 0);
        unlockedHarakiri = (DB.getIntForKey("UNLOCKED_HARAKIRI_MODE") != 0);
    }

	// Update is called once per frame
	void Update () {
        if (update) {
            if (updateTime) {
                UpdateTime();
            }
            UpdateDistance();
        }
	}

    void OnDestroy() {
        Messenger.RemoveListener<string>("GameMessage.GAME_STARTED", StateChanged);
        Messenger.RemoveListener<string>("GameMessage.GAME_PAUSED", StateChanged);
        Messenger.RemoveListener<string>("GameMessage.GAME_RESUMED", StateChanged);
        Messenger.RemoveListener<string>("GameMessage.GAME_OVER", StateChanged);
        Messenger.RemoveListener<string>("GameMessage.GAME_ENDED", StateChanged);
        Messenger.RemoveListener<string>("GameMessage.GAME_TUTORIAL", StateChanged);
        Messenger.RemoveListener<string>("GameMessage.GAME_KAMISCREEN", StateChanged);
        Messenger.RemoveListener<bool>("PlayerMessage.KAMI_GEM_USED", KamiGemUsed);
        Messenger.RemoveListener<Difficulty>("GameMessage.DIFFICULTY_CHANGED", DifficultyChanged);
    }

    /// <summary>
    /// Adds the bonus to whatever time is left rather than resetting it, and redraws at once.
    /// </summary>
    private void KamiGemUsed(bool revived) {
        timeRemaining += GameConstants.KAMI_GEM_TIME_BONUS;
        DisplayTime(Mathf.CeilToInt(timeRemaining));
    }

    /// <summary>
    /// Redraws only when the rounded-up second changes: 21.98 to 21.95 both show 22, 21.01 to 20.99
    /// goes from 22 to 21. Counting runs until the value falls to -1 or below; on the next frame
    /// the out-of-time game over handler is shown and updates stop.
    /// </summary>
    void UpdateTime() {
        if (timeRemaining > -1) {
            float oldTime = Mathf.CeilToInt(timeRemaining);
            timeRemaining -= Time.deltaTime;
            int timeToDisplay = Mathf.CeilToInt(timeRemaining);
            if (oldTime != timeToDisplay) {
                DisplayTime(timeToDisplay);
            }
        }
        else {
            update = false;
            GameOverHandler handler = GameOverHandler.GetInstance();
            handler.gameObject.SetActive(true);
            handler.show(GameOverCause.OUTOFTIME);
        }
    }

    void TimeOut() {
        GameLogic gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        gameLogic.GameOver(GameState.OUTOFTIME);
    }

    /// <summary>
    /// The local distance hides the distance field, which changes only on capture. The plane is
    /// measured if active, else the ball, else the distance is 0; negative values (marker behind)
    /// are not displayed, but prevDistance still follows them.
    /// </summary>
    void UpdateDistance() {
        float distance = 0f;
        if (planeController.gameObject.activeSelf) {
            distance = gameObject.transform.position.z - planeController.transform.position.z;
        }
        else if (ballController.gameObject.activeSelf) {
            distance = gameObject.transform.position.z - ballController.transform.position.z;
        }
        int roundedDistace = Mathf.CeilToInt(distance);
        if (prevDistance != roundedDistace && roundedDistace >= 0) {
            DisplayDistance(roundedDistace);
        }
        prevDistance = roundedDistace;
    }

    public int Distance {
        get { return distance; }
    }

    public int ActivationCount {
        get { return activationCount; }
    }

    public bool NewMarkerAchieved {
        get { return newMarkerAchieved; }
    }

    /// <summary>
    /// Only STARTED and RESUMED turn updating on; every other listed state turns it off, and
    /// unknown strings change nothing.
    /// </summary>
    public void StateChanged(string state) {
        switch (state) {
            case "GameMessage.GAME_STARTED":
                update = true;
                break;
            case "GameMessage.GAME_PAUSED":
                update = false;
                break;
            case "GameMessage.GAME_RESUMED":
                update = true;
                break;
            case "GameMessage.GAME_OVER":
                update = false;
                break;
            case "GameMessage.GAME_ENDED":
                update = false;
                break;
            case "GameMessage.GAME_TUTORIAL":
                update = false;
                break;
            case "GameMessage.GAME_KAMISCREEN":
                update = false;
                break;
        }
    }

    void OnTriggerEnter(Collider other) {
        // Don't allow multiple markers in quick successions
        if (lastCaptureTime + minTimeToCapture > Time.time) {
            return;
        }

        // The capture order matters: tokens are saved before the coin check below reads them back
        // from DB.
        if (other.tag == "Player") {
            lastCaptureTime = Time.time;
            activationCount++;
            // spawnDistance.z is fixed, so the distance used for scoring is 100 on every capture.
            distance = (int)spawnDistance.z;
            CalculateRemainingTime(activationCount);
            DisplayTime(Mathf.CeilToInt(timeRemaining));
            string messageToDisplay = reachedMessage.Replace("%c", activationCount.ToString());
            UiManager.Instance._panelLogicHUD.DisplayMarkerMessage(messageToDisplay, 1.5f);
            SoundManager.Instance.PlaySound(notificationSound, null, 0f);
            RepairPlayer();
            DB.setIntForKey(playerObject.GetComponent<Player>().numTokens, "KEY_FOR_NO_OF_TOKEN_COINS");
            UiManager.Instance._panelLogicHUD.UpdateCurrentMarkerCount(activationCount);

            // A new best saves the count, flags it for later screens and queues the friend
            // comparison pop-up.
            if (activationCount > highestMarkerReached) {
                Invoke("waitforpopups", 0f);
                DB.setIntForKey(activationCount, "KEY_FOR_NO_OF_MARKER");
                UiManager.Instance._panelLogicHUD.UpdateHighestMarkerCount(activationCount);
                newMarkerAchieved = true;
                DB.setIntForKey(1, "KEY_FOR_NEW_MARKER_ACHIEVED");
            }

            // Each mode unlock fires once, at 37 and 246 captures; the flags loaded in Start stop
            // repeats across runs.
            if (activationCount >= 37 && !unlockedExpert) {
                DB.setIntForKey(1, "UNLOCKED_EXPERT_MODE");
                DisplayUnlock("Expert mode unlocked!");
                unlockedExpert = true;
            }

            if (activationCount >= 246 && !unlockedHarakiri) {
                DB.setIntForKey(1, "UNLOCKED_HARAKIRI_MODE");
                DisplayUnlock("Harakiri mode unlocked!");
                unlockedHarakiri = true;
            }

            // For example, 3 captures, distance 100 and 4 tokens this run score 3*100 + 4*10 =
            // 340.
            int score = this.ActivationCount * this.Distance + player.numTokensInOnePlay * 10;
            DB.setIntForKey(score, "KEY_FOR_CURRENT_SCORE");

            Messenger.Broadcast<int>("GameMessage.MARKER_REACHED", activationCount);
            // The move waits 0.3 s, and OffsetMarker then resets the coin bookkeeping used just
            // below.
            Invoke("OffsetMarker", 0.3f);

            // Grants a boost when the coins picked up since this marker was placed cover the count
            // reported for this stretch.
            if (PickupItem.coinsInLastCount > 0 && DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS") - coinsAtLastMarker >= PickupItem.coinsInLastCount) {
                player.SetItemPickedUp("boost_token", player.transform.position);
                DisplayUnlock("Collected Everything!, +1 Speed Boost!");
            }
        }
    }

    /// <summary>
    /// If a notice is already waiting for the pop-up, the new one is appended on its own line, so
    /// both unlocks on one capture share one pop-up.
    /// </summary>
    void DisplayUnlock(string message) {
        // a notice already waiting for the pop-up shares it
        if (IsInvoking("pushdownpopupmessage")) {
            pushdownLabel.text += "\n" + message;
            return;
        }
        pushdownLabel.text = message;
        Invoke("pushdownpopupmessage", 3f);
    }

    /// <summary>
    /// Compares the saved best against the head of the friends list; if it is higher, the friend's
    /// image is fetched by fbid, a slide-in is scheduled 3 s later, and the entry is removed so
    /// each friend is announced once.
    /// </summary>
    private void waitforpopups() {
        for (int i = 0; i < UIHandler.friends_marker.Count; i++) {
            UnityEngine.Debug.Log("asdfg" + UIHandler.friends_marker[i].marker);
        }
        if (listheader < UIHandler.friends_marker.Count && DB.getIntForKey("KEY_FOR_NO_OF_MARKER") > UIHandler.friends_marker[listheader].marker) {
            _friends.SetActive(true);
            idStorage = UIHandler.friends_marker[listheader].fbid;
            _image.Fetchimage(idStorage, 1);
            _image.StartThreadForImageFetct();
            Invoke("pushdownpopup", 3f);
            UIHandler.friends_marker.RemoveAt(listheader);
            UnityEngine.Debug.Log("idfriend" + idStorage);
        }
        for (int i = 0; i < UIHandler.friends_marker.Count; i++) {
            UnityEngine.Debug.Log("list" + UIHandler.friends_marker[i].marker);
        }
    }

    /// <summary>
    /// Slides the friend pop-up down into view (y 290) and back up to 500 after 3 s.
    /// </summary>
    private void pushdownpopup() {
        
        pushdown_friends.transform.localPosition = new Vector3(-30, 290, 00);
        Invoke("transformback", 3f);
    }

    private void transformback() {
        
        pushdown_friends.transform.localPosition = new Vector3(-30, 500, 00);
    }

    /// <summary>
    /// Same slide for the text pop-up, but it stays 2 s, and its label is then reset to the
    /// new-best text for the next use.
    /// </summary>
    private void pushdownpopupmessage () {
        
        pushdown.transform.localPosition = new Vector3(-30, 290, 00);
        Invoke("transformbackpopup", 2f);
    }

    private void transformbackpopup() {
       
        pushdown.transform.localPosition = new Vector3(-30, 500, 00);
        pushdownLabel.text = "NEW BEST MARKER";
    }

    void RepairPlayer() {
        player.RepairPlayer();
    }

    /// <summary>
    /// Records the coin total and broadcasts the path from player to marker, so coins on that
    /// stretch can be counted from this point.
    /// </summary>
    void PlaceMarker(Vector3 position) {
        gameObject.transform.position = position + zoneOffset;
        CheckPosition();
        // Activation count is one less than what will be displayed
        UpdateDisplayCount(activationCount + 1);

        coinsAtLastMarker = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS");
        Messenger.Broadcast<Vector3, Vector3>("GameMessage.MARKER_DO_COIN_COUNT", player.transform.position, gameObject.transform.position);
    }

    void OffsetMarker() {
        Vector3 offset = GetPositionOffset(activationCount);
        OffsetMarker(offset);
    }

    /// <summary>
    /// Keeps only the marker's z: x and y come from offset and zoneOffset, so any sideways nudge
    /// from CheckPosition is dropped. The old and new positions are broadcast as the next stretch
    /// to count coins on.
    /// </summary>
    void OffsetMarker(Vector3 offset) {
        Vector3 playerPos = new Vector3(0, 0, gameObject.transform.position.z);
        Vector3 oldPosition = gameObject.transform.position;
        gameObject.transform.position = playerPos + offset + zoneOffset;
        CheckPosition();
        PickupItem.coinsInLastCount = 0;
        coinsAtLastMarker = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS");
        Messenger.Broadcast<Vector3, Vector3>("GameMessage.MARKER_DO_COIN_COUNT", oldPosition, gameObject.transform.position);
        
        // Activation count is one less than what will be displayed
        UpdateDisplayCount(activationCount + 1 );
    }

    /// <summary>
    /// Casts one unit upward; anything hit whose parent is missing or not tagged Vehicle moves the
    /// marker 1 unit along -x, once, with no re-check.
    /// </summary>
    void CheckPosition() {
        RaycastHit hit = new RaycastHit();
        Ray ray = new Ray(this.gameObject.transform.position, Vector3.up);
        bool checkObstacle = Physics.Raycast(ray, out hit, 1f);
        if (checkObstacle) {
            Transform objectHit = hit.collider.transform.parent;
            if(objectHit == null || objectHit.tag !="Vehicle") {
                gameObject.transform.position += new Vector3(-1, 0, 0);
            }
        }
    }

    /// <summary>
    /// Writes digits lowest first: 123 puts 3 in slot 0, 2 in slot 1 and 1 in slot 2. Digits past
    /// the slot count are dropped, zero writes nothing, and slots for higher digits are never
    /// turned off.
    /// </summary>
    void UpdateDisplayCount(int activationCount) {        
        for (int i = 0; activationCount > 0 && i < displayObjects.Length; i++,activationCount/=10) {
            int currentNum = activationCount%10;
            displayObjects[i].SetActive(true);
            MeshFilter meshFilter = displayObjects[i].GetComponent<MeshFilter>();
            if (meshFilter != null) {
                meshFilter.mesh = countMeshes[currentNum];
            }
        }
    }

    /// <summary>
    /// For HARAKIRI, markerTimeHarakiri is added to the time left. Otherwise the timer is reset: 22
    /// s up to capture 6, then 22 + (n-6)*2 (capture 10 gives 30, capture 65 gives 140), and 144
    /// from 66 on.
    /// </summary>
    void CalculateRemainingTime(int activationCount) {
        if (difficulty == Difficulty.HARAKIRI) {
            timeRemaining += markerTimeHarakiri;
        }
        else if (activationCount <= 6) {
            // Turns the countdown back on after a first-launch start left it off.
            updateTime = true;
            timeRemaining = timeToReachMarker;
        }
        else if (activationCount > 6 && activationCount < 66) {
            timeRemaining = timeToReachMarker + (activationCount - 6) * 2;
        }
        else {
            timeRemaining = 144;
        }
    }

    void DisplayTime(int displayTime) {
        UiManager.Instance._panelLogicHUD.UpdateTimeDisplay(displayTime);
    }

    void DisplayDistance(int distance) {
        UiManager.Instance._panelLogicHUD.UpdateDistanceDisplay(distance);
    }

    /// <summary>
    /// Spacing ahead of the current marker: 200 up to capture 6, then 200 + (n-6)*20 (capture 10
    /// gives 280), capped at 1400 from 66 on except in HARAKIRI or EXPERT, where it keeps growing;
    /// low counts still get 200 since the first test wins.
    /// </summary>
    Vector3 GetPositionOffset(int activationCount) {
        Vector3 offset = new Vector3();

        if (activationCount <= 6) {
            offset.z = 200;
        }
        else if ((activationCount > 6 && activationCount < 66) || (difficulty == Difficulty.HARAKIRI || difficulty == Difficulty.EXPERT)) {
            offset.z = 200 + (activationCount - 6) * 20;
        }
        else {
            offset.z = 1400;
        }

        return offset;
    }

    /// <summary>
    /// Switching to HARAKIRI replaces the time left with markerTimeHarakiri; other difficulties
    /// only change later spacing and refills.
    /// </summary>
    void DifficultyChanged(Difficulty newDifficulty) {
        difficulty = newDifficulty;
        if (newDifficulty == Difficulty.HARAKIRI) {
            timeRemaining = markerTimeHarakiri;
            DisplayTime((int)timeRemaining);
        }
    }

    /// <summary>
    /// Holds the enum's default value until a DIFFICULTY_CHANGED message arrives.
    /// </summary>
    Difficulty difficulty;
    private bool unlockedExpert, unlockedHarakiri;
    /// <summary>
    /// Token total saved when the current marker was placed; OnTriggerEnter subtracts it to get
    /// coins gained on this stretch.
    /// </summary>
    private int coinsAtLastMarker;
}
