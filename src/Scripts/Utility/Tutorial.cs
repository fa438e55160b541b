/*
 * Runs the first-launch tutorial overlay during gameplay, plus a small scale pulse effect. In
 * Awake, Tutorial subscribes to two Messenger events. The game-start message records the time and
 * clears TutorialOn. A TUTORIAL_COIN message names which tutorial to show: it pauses the game
 * through GameLogic, disables the power-up and pause buttons' colliders, and activates one hint
 * child of TutorialPanel. skip and press undo this by re-enabling colliders, hiding the panel and
 * resuming; skip also removes the component, while next walks lastTutorial and _tutorialType
 * through a fixed order of hint children. KamiGemEffect grows its object's scale past 2, then
 * shrinks it back toward 1 and removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Time.time captured when the game-start message arrives; Update1 measures its five-second
    /// delay from this value.
    /// </summary>
    private float lastTime;
    /// <summary>
    /// Set only by the MarkerTutorial state; press reads it to decide whether the pause button's
    /// collider is turned back on.
    /// </summary>
    private bool check = false;
    /// <summary>
    /// Parent of the hint children (markerTutorial, UpLeft, BottomLeft, BottomRightBoost,
    /// BottomRightGem, BottomRightMag) that the methods switch on and off by name.
    /// </summary>
    public  GameObject TutorialPanel;
    /// <summary>
    /// Starts true and is cleared by the game-start message; Update1 acts only while it is false,
    /// and every tutorial path sets it true again, so the timed path runs at most once per clear.
    /// </summary>
    private bool TutorialOn=true;
    /// <summary>
    /// Current step of the sequence in next; as an enum field it starts at LIFEBAR, the first
    /// member.
    /// </summary>
    private CurrentTutorialType _tutorialType;
    /// <summary>
    /// Steps of next in order: COINTOKEN shows BottomLeft, POWERUP_MAGNET shows BottomRightMag,
    /// POWERUP_BOOST shows BottomRightBoost, POWERUP_KAMIGEM shows BottomRightGem, and advancing
    /// past the last step ends the tutorial through skip.
    /// </summary>
    private enum CurrentTutorialType
    {
		LIFEBAR          ,
		COINTOKEN       ,
		POWERUP_MAGNET   ,
		POWERUP_BOOST    ,
		POWERUP_KAMIGEM  ,
            
    };
    /// <summary>
    /// Hint child currently shown in the step sequence, kept so next can hide it before showing the
    /// following one.
    /// </summary>
    private GameObject lastTutorial;
    /// <summary>
    /// Listeners are registered before the first-launch check. If the stored value is 0, the
    /// component is destroyed, which runs OnDestroy and removes them again; Destroy is deferred to
    /// the end of the frame, so registration still completes first.
    /// </summary>
    void Awake()
    {

        Messenger.AddListener<string>("GameMessage.GAME_STARTED", Gamestatus);
        Messenger.AddListener<string>("TUTORIAL_COIN", StateChanged);
        if (DB.getIntForKey("KEY_FOR_LAUNCH_FIRST_TIME") == 0)
        {
            Destroy(GetComponent<Tutorial>());
        }
    }
    /// <summary>
    /// Unregisters the same two handlers Awake added, so a destroyed component receives no further
    /// messages.
    /// </summary>
    void OnDestroy()
    {
        Messenger.RemoveListener<string>("GameMessage.GAME_STARTED", Gamestatus);
        Messenger.RemoveListener<string>("TUTORIAL_COIN", StateChanged);
    }
    /// <summary>
    /// Handler for the game-start event; only the exact string GameMessage.GAME_STARTED acts, and
    /// any other payload is ignored.
    /// </summary>
    public void Gamestatus(string state)
    {
        switch (state)
        {
            case "GameMessage.GAME_STARTED":
                TutorialOn = false;
                // Starting point for Update1's delay; for example, a start at time 12.0 lets the
                // timed tutorial open once Time.time passes 17.0.
                lastTime = Time.time;
                break;
        }
    }
    /// <summary>
    /// Handler for TUTORIAL_COIN, whose payload selects which hint to show. The button colliders
    /// are disabled first for every payload, even one matching no case, so those buttons cannot be
    /// hit while the overlay is up.
    /// </summary>
    public void StateChanged(string state)
    {
        // Disable buttons
        GameObject button;

        // GameObject.Find only returns active objects, so a button that is inactive or absent is
        // skipped and keeps its collider state.
        button = GameObject.Find("BoostButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = false;
            }
        }

        button = GameObject.Find("KamiButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = false;
            }
        }

        button = GameObject.Find("PauseButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = false;
            }
        }

        button = GameObject.Find("MagnetButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = false;
            }
        }

        // Each case pauses the game, sets TutorialOn, shows the panel and activates one of the six
        // hint children while hiding the rest; any child missing from the panel is skipped.
        switch (state)
        {
            case "MagnetTutorial":
                Debug.Log("MagnetTutorial");
                GameLogic gameLogic = gameObject.GetComponent<GameLogic>();
                if (gameLogic != null)
                {
                    gameLogic.PauseGameForTutorial();
                }
                TutorialOn = true;
                // With no panel assigned the method returns here, after pausing, and so also skips
                // the first-launch write at the end.
                if (TutorialPanel == null)
                    return;
                TutorialPanel.SetActive(true);
                // FindChild looks up a direct child of the panel by name.
                Transform check1 = TutorialPanel.gameObject.transform.FindChild("markerTutorial");
                if (check1 != null)
                    check1.gameObject.SetActive(false);
                check1 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check1 != null)
                    check1.gameObject.SetActive(false);
                check1 = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                if (check1 != null)
                    check1.gameObject.SetActive(false);
                check1 = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check1 != null)
                    check1.gameObject.SetActive(false);
                check1 = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check1 != null)
                    check1.gameObject.SetActive(false);
                check1 = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check1 != null)
                    check1.gameObject.SetActive(true);
                // UpLeft is looked up again and kept in lastTutorial, still hidden, so next has a
                // current child to hide.
                check1 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check1 != null)
                {
                    lastTutorial = check1.gameObject;
                    lastTutorial.SetActive(false);
                }
                break;
            // The Boost, Gold and Kamigem cases follow the Magnet pattern but activate
            // BottomRightBoost, BottomLeft and BottomRightGem respectively.
            case "BoostTutorial":
                Debug.Log("BoostTutorial");
                gameObject.GetComponent<GameLogic>().PauseGameForTutorial();
                TutorialOn = true;
                if (TutorialPanel == null)
                    return;
                TutorialPanel.SetActive(true);
                Transform check2 = TutorialPanel.gameObject.transform.FindChild("markerTutorial");
                if (check2 != null)
                    check2.gameObject.SetActive(false);
                check2 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check2 != null)
                    check2.gameObject.SetActive(false);
                check2 = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                if (check2 != null)
                    check2.gameObject.SetActive(false);
                check2 = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check2 != null)
                    check2.gameObject.SetActive(true);
                check2 = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check2 != null)
                    check2.gameObject.SetActive(false);
                check2 = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check2 != null)
                    check2.gameObject.SetActive(false);
                break;
            case "GoldTutorial":
                Debug.Log("GoldTutorial");
                gameObject.GetComponent<GameLogic>().PauseGameForTutorial();
                TutorialOn = true;
                if (TutorialPanel == null)
                    return;
                TutorialPanel.SetActive(true);
                Transform check3 = TutorialPanel.gameObject.transform.FindChild("markerTutorial");
                if (check3 != null)
                    check3.gameObject.SetActive(false);
                check3 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check3 != null)
                    check3.gameObject.SetActive(false);
                check3 = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                if (check3 != null)
                    check3.gameObject.SetActive(true);
                check3 = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check3 != null)
                    check3.gameObject.SetActive(false);
                check3 = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check3 != null)
                    check3.gameObject.SetActive(false);
                check3 = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check3 != null)
                    check3.gameObject.SetActive(false);
                break;
            case "KamigemTutorial":
                Debug.Log("KamigemTutorial");
                gameObject.GetComponent<GameLogic>().PauseGameForTutorial();
                TutorialOn = true;
                if (TutorialPanel == null)
                    return;
                TutorialPanel.SetActive(true);
                Transform check4 = TutorialPanel.gameObject.transform.FindChild("markerTutorial");
                if (check4 != null)
                    check4.gameObject.SetActive(false);
                check4 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check4 != null)
                    check4.gameObject.SetActive(false);
                check4 = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                if (check4 != null)
                    check4.gameObject.SetActive(false);
                check4 = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check4 != null)
                    check4.gameObject.SetActive(false);
                check4 = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check4 != null)
                    check4.gameObject.SetActive(true);
                check4 = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check4 != null)
                    check4.gameObject.SetActive(false);   
                break;
            // Activates UpLeft, the one child no other case shows.
            case "RepairTutorial":
                Debug.Log("RepairTutorial");
                GameLogic myGameLogic = gameObject.GetComponent<GameLogic>();
                if (myGameLogic != null)
                {
                    myGameLogic.PauseGameForTutorial();
                }
                TutorialOn = true;
                if (TutorialPanel == null)
                    return;
                TutorialPanel.SetActive(true);
                Transform check5 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check5 != null)
                    check5.gameObject.SetActive(true);
                check5 = TutorialPanel.gameObject.transform.FindChild("markerTutorial");
                if (check5 != null)
                    check5.gameObject.SetActive(false);
                check5 = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                if (check5 != null)
                    check5.gameObject.SetActive(false);
                check5 = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check5 != null)
                    check5.gameObject.SetActive(false);
                check5 = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check5 != null)
                    check5.gameObject.SetActive(false);
                check5 = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check5 != null)
                    check5.gameObject.SetActive(false);
                break;
            case "MarkerTutorial":
                Debug.Log("MarkerTutorial");
                // Remembered so that press will also re-enable the pause button after this
                // tutorial.
                check = true;
                gameObject.GetComponent<GameLogic>().PauseGameForTutorial();
                TutorialOn = true;
                if (TutorialPanel == null)
                    return;
                TutorialPanel.SetActive(true);
                Transform check6 = TutorialPanel.gameObject.transform.FindChild("markerTutorial");
                if (check6 != null)
                    check6.gameObject.SetActive(true);
                check6 = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check6 != null)
                    check6.gameObject.SetActive(false);
                check6 = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                // BottomRightBoost is fetched into its own variable before BottomLeft is hidden;
                // both end up hidden.
                Transform check65 = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check6 != null)
                    check6.gameObject.SetActive(false);
                if (check65 != null)
                    check65.gameObject.SetActive(false);
                check6 = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check6 != null)
                    check6.gameObject.SetActive(false);
                check6 = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check6 != null)
                    check6.gameObject.SetActive(false);
                break;
        }
        // Runs for any payload that reaches the end of the switch, including unmatched ones, and
        // writes 0 under the same key Awake tests, the value on which Awake removes the component
        // at a later load.
        DB.setIntForKey(0, "KEY_FOR_LAUNCH_FIRST_TIME");
    }
    /// <summary>
    /// Timed variant of the tutorial. Once more than five seconds have passed since the game-start
    /// message and no tutorial is on, it pauses, disables the buttons, shows the panel, hides the
    /// bottom hints and records UpLeft in lastTutorial without changing its active state. Setting
    /// TutorialOn first keeps the condition false on later calls.
    /// </summary>
    void Update1()
    {
        // With lastTime at 12.0, a Time.time of 17.2 gives 5.2 > 5 and the block runs; at exactly
        // 17.0 the difference is not above 5.
        if (Time.time - lastTime > 5 && TutorialOn == false)
        {

            DB.setIntForKey(0, "KEY_FOR_LAUNCH_FIRST_TIME");
            gameObject.GetComponent<GameLogic>().PauseGameForTutorial();
            TutorialOn = true;
            TutorialPanel.SetActive(true);

            {
                GameObject button;
                button = GameObject.Find("BoostButton");
                if (button != null)
                {
                    Collider coll = button.GetComponent<Collider>();
                    coll.enabled = false;
                }

                button = GameObject.Find("KamiButton");
                if (button != null)
                {
                    Collider coll = button.GetComponent<Collider>();
                    coll.enabled = false;
                }

                button = GameObject.Find("PauseButton");
                if (button != null)
                {
                    Collider coll = button.GetComponent<Collider>();
                    coll.enabled = false;
                }

                button = GameObject.Find("MagnetButton");
                if (button != null)
                {
                    Collider coll = button.GetComponent<Collider>();
                    coll.enabled = false;
                }

                Transform check = TutorialPanel.gameObject.transform.FindChild("BottomLeft");
                if (check != null)
                    check.gameObject.SetActive(false);
                check = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost");
                if (check != null)
                    check.gameObject.SetActive(false);
                check = TutorialPanel.gameObject.transform.FindChild("BottomRightGem");
                if (check != null)
                    check.gameObject.SetActive(false);
                check = TutorialPanel.gameObject.transform.FindChild("BottomRightMag");
                if (check != null)
                    check.gameObject.SetActive(false);
                check = TutorialPanel.gameObject.transform.FindChild("UpLeft");
                if (check != null)
                    lastTutorial = check.gameObject;
            }
        }
    }
    /// <summary>
    /// Ends the tutorial: it re-enables all four button colliders, hides the panel and resumes
    /// GameLogic, then removes this component, whose OnDestroy unregisters both listeners so no
    /// further TUTORIAL_COIN messages reach it.
    /// </summary>
    public void skip()
    {
        Debug.Log("skip");

        GameObject button;
        button = GameObject.Find("BoostButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            coll.enabled = true;
        }

        button = GameObject.Find("MagnetButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            coll.enabled = true;
        }

        button = GameObject.Find("KamiButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            coll.enabled = true;
        }

        button = GameObject.Find("PauseButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            coll.enabled = true;
        }
        
        if (TutorialPanel != null)
        {
            TutorialPanel.SetActive(false);
        }
        GameLogic gameLogic = gameObject.GetComponent<GameLogic>();
        if (gameLogic != null)
        {
            gameLogic.ResumeGame();
        }

        Destroy(GetComponent<Tutorial>());
    }
    /// <summary>
    /// Advances one step: it hides the current child, shows the next in the fixed order BottomLeft,
    /// BottomRightMag, BottomRightBoost, BottomRightGem, and updates _tutorialType; from
    /// POWERUP_KAMIGEM it calls skip instead. Starting at LIFEBAR, four calls show the four
    /// children in turn and a fifth ends the tutorial.
    /// </summary>
    void next()
    {
        if (lastTutorial != null)
            lastTutorial.SetActive(false);
        if (_tutorialType == CurrentTutorialType.LIFEBAR)
        {
            lastTutorial.SetActive(false);
            // The FindChild result is dereferenced directly, so each named child must exist under
            // TutorialPanel.
            lastTutorial = TutorialPanel.gameObject.transform.FindChild("BottomLeft").gameObject;
            lastTutorial.SetActive(true);
            _tutorialType = CurrentTutorialType.COINTOKEN;
        }
        else if (_tutorialType == CurrentTutorialType.COINTOKEN)
        {
            lastTutorial.SetActive(false);
            lastTutorial = TutorialPanel.gameObject.transform.FindChild("BottomRightMag").gameObject;
            lastTutorial.SetActive(true);
            _tutorialType = CurrentTutorialType.POWERUP_MAGNET;
        }
        else if (_tutorialType == CurrentTutorialType.POWERUP_MAGNET)
        {
            lastTutorial.SetActive(false);
            lastTutorial = TutorialPanel.gameObject.transform.FindChild("BottomRightBoost").gameObject;
            lastTutorial.SetActive(true);
            _tutorialType = CurrentTutorialType.POWERUP_BOOST;
        }
        else if (_tutorialType == CurrentTutorialType.POWERUP_BOOST)
        {
            lastTutorial.SetActive(false);
            lastTutorial = TutorialPanel.gameObject.transform.FindChild("BottomRightGem").gameObject;
            lastTutorial.SetActive(true);
            _tutorialType = CurrentTutorialType.POWERUP_KAMIGEM;
        }
        else if (_tutorialType == CurrentTutorialType.POWERUP_KAMIGEM)
        {
            skip();
        }
    }
    /// <summary>
    /// Closes the current hint without ending the tutorial: the power-up colliders come back, the
    /// pause button's only after MarkerTutorial, the panel hides and the game resumes. The
    /// component and its listeners stay, so later TUTORIAL_COIN messages can open another hint.
    /// </summary>
    void press()
    {
        GameObject button;
        button = GameObject.Find("BoostButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = true;
            }
        }

        button = GameObject.Find("MagnetButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = true;
            }
        }

        button = GameObject.Find("KamiButton");
        if (button != null)
        {
            Collider coll = button.GetComponent<Collider>();
            if (coll != null)
            {
                coll.enabled = true;
            }
        }
        // Only MarkerTutorial sets check, and nothing here clears it, so once set, the pause
        // button is re-enabled on every later press.
        if (check == true)
        {
            Debug.Log("innnnnnnnnn");
            button = GameObject.Find("PauseButton");
            if (button != null)
            {
                Collider coll = button.GetComponent<Collider>();
                if (coll != null)
                {
                    coll.enabled = true;
                }
            }
        }
        if (TutorialPanel != null)
        {
            TutorialPanel.SetActive(false);
        }
        GameLogic gameLogic = gameObject.GetComponent<GameLogic>();
        if (gameLogic != null)
        {
            gameLogic.ResumeGame();
        }
    }
}

/// <summary>
/// Two-phase scale pulse driven by state: 1 grows and 2 shrinks, and finishing phase 2 removes the
/// component, leaving the object at its final scale.
/// </summary>
public class KamiGemEffect : MonoBehaviour
{
    int state = 1;
    void Start()
    {

    }
    void Update()
    {
        // Only the x scale is used to judge progress; if x starts at 2 or more while state is 1,
        // neither branch runs and the object stays as it is.
        if (transform.localScale.x < 2.0f && state == 1)
        {
            zoomin();
        }
        else if (transform.localScale.x > 1.0f && state == 2)
        {
            zoomout();
        }
    }
    void zoomin()
    {
        // Lerp moves a fraction Time.deltaTime * 2 of the remaining distance toward 5 each frame,
        // so growth slows as it nears 5; at 60 fps that fraction is about 0.033, and from scale 1
        // one frame gives about 1.13.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(5, 5, 5), Time.deltaTime * 2);
        // The phase changes as soon as x passes 2, well short of the target of 5, which only sets
        // how fast the scale gets there.
        if(transform.localScale.x>2)
        {
            state = 2;
        }
    }
    void zoomout()
    {
        // Shrinks toward 0.5 the same way, with the step again proportional to the remaining
        // distance; from 2.1 at a fraction of 0.033, one frame gives about 2.05.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(.5f, .5f, .5f), Time.deltaTime * 2);
        // The stop threshold sits just above 1, so the object is left at the first scale below
        // 1.01 when the component is removed.
        if(transform.localScale.x < 1.01)
        {
            Destroy(gameObject.GetComponent<KamiGemEffect>());
        }
    }
}
