/*
 * Runs the in-game HUD. Awake looks up its labels, sprites and buttons by scene path and
 * subscribes to Messenger messages about tokens, game state, gems and stats; OnDestroy removes
 * those subscriptions. On most frames Update reads GameLogic and its player to refresh the score,
 * the power bar and the clock. Gem, boost, magnet and token counts are stored in DB and the labels
 * are read back from there, so the setters write both. Once the player's BallModeDuration passes
 * half the game-over time, a death effect appears and stays until DisableDeathEffect clears it.
 * Other code pushes marker, distance and time values in through the public Update* and Display*
 * methods.
 */
using UnityEngine;
using System;

public class PanelLogicHUD : GenericPanelHandler
{
    private const int   SCORE_UPDATE_SPEED              = 200;  // tokens / sec
    private const float TOKEN_BAR_UPDATE_SPEED          = 1f;   // %, 0 = empty, 1 = full / sec
    private const float TOKEN_BAR_FULL_WIDTH            = 1f;   // Percent Width, 0 = empty, 1 = full

    [SerializeField] private int timeWarningThreshold   = 5;    // # of seconds remaining until time display "alert" animates

    /// <summary>
    /// Power bar tints: above 0.7 fill uses fullHealth, 0.33 or below uses lowHealth, anything
    /// between uses mediumHealth.
    /// </summary>
    [SerializeField] private Color fullHealth = Color.green;
    [SerializeField] private Color mediumHealth = Color.magenta;
    [SerializeField] private Color lowHealth = Color.red;

    public GameObject _deathEffect;
    public GameObject _GameOverhandler;
    public GameObject _reviveButton;
    private int[] friends_ = { 3, 4, 2, 55, 1 };
    public GameObject pushdown;
    public GameObject pushdown_friends;
    private UIHandler markerArray;

    private int currentMarkerCount;
    private int highestMarkerCount;

    private GameLogic       _gameLogic;

    private UILabel         _lblTimer;
    private UILabel         _lblScore;
    private UILabel         _LifeLabel;
    private UILabel         _boostLabel;
    private UILabel         _magnetLabel;

    private UILabel         _lblMarkerMessage;
    private UILabel         _lblMarkerDistance;
    private UILabel         _lblMarkerTime;
    private UILabel         _lblMarkerCurr;
    private UILabel         _lblMarkerHigh;
    private UILabel         _lblReviveCost;

    private UISprite        _imgTokenBarFill;
    private UISprite        _imgVignette;
    private UIButton		_pauseButton;
    private UILabel         _lblDeathMessage;

    private int             _currentScore           = 0;
    /// <summary>
    /// The bar starts full and is eased toward the player's power each frame, so it does not jump
    /// on the first frame.
    /// </summary>
    private float           _currentTokenBarFill    = 1f;

    public Player           _player;

    /// <summary>
    /// Lets the pushdown slide in UpdateCurrentMarkerCount run only once for the life of this
    /// component.
    /// </summary>
    private bool once = true;
    private float gameovertime = GameConstants.GAME_OVER_TIME;
    public AudioClip        _sfxkamiGem;

    /// <summary>
    /// Set the first time BallModeDuration crosses half of gameovertime, and cleared only by
    /// DisableDeathEffect.
    /// </summary>
    private bool BlackAndWhiteFlashStart = false;

    void OnEnable()
    {
        // Unless this DB key holds exactly 1, the pause button's collider is turned back on three
        // seconds after the panel is enabled.
        if(DB.getIntForKey("KEY_FOR_LAUNCH_FIRST_TIME")!=1)
        {
            Invoke("pauseAction", 3);
        }
    }

    private void Awake()
    {
        // Every Find below depends on an exact hierarchy path, so renaming or moving any of these
        // objects breaks the lookup and causes a null reference later.
        pushdown = GameObject.Find("pushdown");
        pushdown_friends = GameObject.Find("pushdown_friends");
        Util.Assert(this._sfxkamiGem != null, "_sfxkamiGem != null");

        _GameOverhandler = GameObject.Find ("GameOverhandler");
		// The instantiator may not hold a player yet; in that case the scene object named "Player"
		// is used, and onPlayerExists can still replace it later.
		_player = (Player)InstantiatorManager.GetInstanceOfType (Player.id, false, onPlayerExists);
        if (_player == null)
        {
            _player = GameObject.Find ("Player").GetComponent ("Player") as Player;
        }
        _gameLogic = GameObject.Find ("GameLogic").GetComponent ("GameLogic") as GameLogic;
        _lblScore = GameObject.Find ("PanelHUD/Bottomleft/LblScore").GetComponent ("UILabel") as UILabel;
        _reviveButton = GameObject.Find("PanelHUD/Bottomleft/ReviveButton");
        _lblReviveCost = GameObject.Find("PanelHUD/Bottomleft/ReviveButton/LblReviveCost").GetComponent<UILabel>();

        _lblTimer = GameObject.Find ("PanelHUD/BottomRight/LblTimer").GetComponent ("UILabel") as UILabel;
        _LifeLabel = GameObject.Find ("PanelHUD/BottomRight/Life/LifeCountLabel").GetComponent ("UILabel") as UILabel;
        _boostLabel = GameObject.Find("PanelHUD/BottomRight/Boost/BoostCountLabel").GetComponent("UILabel") as UILabel;
        _magnetLabel = GameObject.Find("PanelHUD/BottomRight/Magnet/MagnetCountLabel").GetComponent("UILabel") as UILabel;

        _imgTokenBarFill = GameObject.Find ("PanelHUD/TopLeft/ImgTokenBarFill").GetComponent ("UISprite") as UISprite;
        _imgVignette = GameObject.Find ("PanelHUD/ImgVignette").GetComponent ("UISprite") as UISprite;
        _pauseButton = GameObject.Find ("PanelHUD/TopRight/PauseButton").GetComponent ("UIButton") as UIButton;
        // The width is scaled to a 768-high reference and padded by 40. For example, a 1024x768
        // screen gives 1024 * 1 + 40 = 1064.
        _imgVignette.transform.localScale = new Vector3( (ScreenUtil.getWidth() * (768f/ScreenUtil.getHeight())) + 40f, 808f, _imgVignette.transform.localScale.z );

        _lblMarkerMessage = GameObject.Find("PanelHUD/Center/LblMessage").GetComponent<UILabel>();
        _lblMarkerDistance = GameObject.Find("PanelHUD/TopLeft/MarkerSpacer/LblMarkerDistance").GetComponent<UILabel>();
        _lblMarkerTime = GameObject.Find("PanelHUD/Center/LblMarkerTime").GetComponent<UILabel>();
        _lblMarkerCurr = GameObject.Find("PanelHUD/TopLeft/MarkerSpacer/LblMarkerCurrReached").GetComponent<UILabel>();
        _lblMarkerHigh = GameObject.Find("PanelHUD/TopRight/MarkerSpacer/LblMarkerHighReached").GetComponent<UILabel>();

        // All three string messages go to HandleMessages, which switches on the same message names
        // passed back as its argument.
        Messenger.AddListener<string>("PlayerMessage.TOKENS_REDUCED", HandleMessages);
		Messenger.AddListener<string>("GameMessage.GAME_OVER", HandleMessages);
		Messenger.AddListener<string>("GameMessage.GAME_PREPARED", HandleMessages);
        Messenger.AddListener("PlayerMessage.KAMI_GEM_COLLECTED", UpdateKamiGemCount);
        Messenger.AddListener<string>("GameMessage.UPDATE_STATS", updateStats);

        _lblReviveCost.text = GameConstants.BALL_REVIVE_COST.ToString();

        // Fills the gem label from DB before the first GEM_COLLECTED message arrives. Init comes
        // after all the lookups, and the death effect starts hidden.
        UpdateKamiGemCount();
        Init("PanelLogicHUD");
        _deathEffect.SetActive(false);
    }
    
    void onPlayerExists(Component player)
    {
        this._player = player as Player;
    }

    /// <summary>
    /// Refreshes all four counters straight from DB, whatever the type argument is.
    /// </summary>
    private void updateStats(string type)
    {

        _LifeLabel.text = DB.getIntForKey("KEY_NO_OF_KAMIGEM").ToString();
        _boostLabel.text = DB.getIntForKey("KEY_FOR_NO_OF_BOOST_COINS").ToString();
        _magnetLabel.text = DB.getIntForKey("KEY_FOR_NO_OF_MAGNET_COINS").ToString();
		_lblScore.text = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS").ToString();

    }

    /// <summary>
    /// Invoked by name from OnEnable; the method name must match that string.
    /// </summary>
    private void pauseAction()
    {
        _pauseButton.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// Called by name as iTween's onupdate target during the red-to-black vignette tween, so it
    /// must stay public and keep this signature.
    /// </summary>
    public void OnUpdateVignetteColor(Color col)
    {
        _imgVignette.color = col;
    }

	public void HandleMessages(string type)
	{
		// Only the three subscribed messages are handled; any other type throws.
		switch(type)
		{
			case "GameMessage.GAME_PREPARED":
            {
                _currentScore = 0;
                break;
            }
			case "GameMessage.GAME_OVER":
            {
                _deathEffect.SetActive(false);
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.GameOver);

                break;
            }
            case "PlayerMessage.TOKENS_REDUCED":
                // Flashes the vignette red and fades it to black over half a second, using
                // OnUpdateVignetteColor on every step.
                iTween.ValueTo(this.gameObject, iTween.Hash("onupdate", "OnUpdateVignetteColor", "from", Color.red, "to", Color.black, "time", 0.5f));
                break;
			default:
				throw new System.Exception("Unsupported message type!");
		}
	}

    private void Update()
    {
        // The death effect starts only once per activation: at triple scale, with the game state
        // switched to LIFEISABOUTTOEND.
        if (this._player.BallModeDuration > this.gameovertime / 2.0f && !BlackAndWhiteFlashStart)
        {
            this.BlackAndWhiteFlashStart = true;
            this._deathEffect.transform.localScale = new Vector3(3, 3, 1f);
            this._gameLogic.setGameState( GameState.LIFEISABOUTTOEND );
            this._deathEffect.SetActive(true);
        }
        if (BlackAndWhiteFlashStart )
        {
            // While the effect is active, each frame schedules startAnimation one second later,
            // which eases the effect's scale toward 1.5.
            Invoke("startAnimation",1);
        }

        if (!_isBlocked)
        {
            // When input is not blocked, a frame in which a touch begins or the mouse is released
            // skips the rest of this update, including score, bar and timer.
            if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonUp(0))
            {
                return;
            }
        }


        _currentScore = this._gameLogic.player.numTokens;
        _lblScore.text = _currentScore.ToString(string.Empty);

        // Power drains only while strictly between 0 and 2, at 1 / gameovertime per second. It
        // therefore loses one full unit over gameovertime seconds and stops once it reaches 0 or
        // below.
        if (_gameLogic.player.PlayerPower < 2 && _gameLogic.player.PlayerPower > 0)
        {
            _gameLogic.player.PlayerPower -= Time.deltaTime / gameovertime;
        }

        // Update the token bar    
        _currentTokenBarFill = TweenUtil.LinearTweenTo(_currentTokenBarFill, _gameLogic.player.PlayerPower / GameConstants.MAX_TOKENS, TOKEN_BAR_UPDATE_SPEED, Time.deltaTime);
        _imgTokenBarFill.fillAmount = _currentTokenBarFill;

        // For example, a fill of 0.7 is not above 0.7 and not at or below 0.33, so it shows
        // mediumHealth.
        if (_currentTokenBarFill > 0.7f)
        {
            _imgTokenBarFill.color = fullHealth;
        }
        else if (_currentTokenBarFill <= 0.33f)
        {
            _imgTokenBarFill.color = lowHealth;
        }
        else
        {
            _imgTokenBarFill.color = mediumHealth;
        }



        int secsRemaining = 0;
        // Normal mode counts time left down, chase mode counts time elapsed up; any other mode
        // shows 0:00.
        if (_gameLogic.gameMode.Equals(GameMode.NormalMode))
        {
            secsRemaining = Mathf.RoundToInt(_gameLogic.timeLeft);
        }
        else if (_gameLogic.gameMode.Equals(GameMode.ChaseMode))
        {
            secsRemaining = Mathf.RoundToInt(_gameLogic.timeElapsed);
        }

        // Splits seconds into m:ss. For example, 125 gives mins 2 and leaves 5, shown as "2:05";
        // negative values clamp to "0:00".
        if (secsRemaining < 0) secsRemaining = 0;
        int mins = Mathf.FloorToInt(secsRemaining / 60.0f);
        secsRemaining -= mins * 60;
        _lblTimer.text = mins.ToString() + ":" + (secsRemaining < 10 ? "0" : string.Empty) + secsRemaining.ToString();

    }
    void startAnimation()
    {
        // Each call moves the scale only a frame's fraction of the way toward 1.5, so the shrink
        // is gradual.
        _deathEffect.transform.localScale = Vector3.Lerp(_deathEffect.transform.localScale, new Vector3(1.5f, 1.5f, 1f), Time.deltaTime);
    }
	/// <summary>
	/// Removes exactly the five subscriptions added in Awake, so the Messenger keeps no reference
	/// to a destroyed panel.
	/// </summary>
	void OnDestroy()
	{
		Messenger.RemoveListener<string>("PlayerMessage.TOKENS_REDUCED", HandleMessages);
		Messenger.RemoveListener<string>("GameMessage.GAME_PREPARED", HandleMessages);
		Messenger.RemoveListener<string>("GameMessage.GAME_OVER", HandleMessages);
        Messenger.RemoveListener<string>("GameMessage.UPDATE_STATS", updateStats);
        Messenger.RemoveListener("PlayerMessage.KAMI_GEM_COLLECTED", UpdateKamiGemCount);
    }

    private void PausePressed(GameObject Sender)
    {
        this._gameLogic.PauseGame();
        // Hides the death effect while paused, but leaves BlackAndWhiteFlashStart set.
        this._deathEffect.SetActive(false);
    }

    private void MagnetPressed()
    {
        this._player.ActivateMagnet();
    }

    private void BoostPressed()
    {
        this._player.ActivateSpeedBoost();
    }

    float lasttime;

    void KamiGemPressed()
    {
        int numKamiGems = DB.getIntForKey("KEY_NO_OF_KAMIGEM");

        if (numKamiGems > 0)
        {

            // The gem effect on the time label is restarted at most once per second; a lasttime of
            // 0 means no press yet.
            if (Time.time - lasttime > 1 || lasttime == 0) // 1 sec of error
            {
                Destroy(_lblMarkerTime.gameObject.GetComponent<KamiGemEffect>());
                _lblMarkerTime.gameObject.AddComponent<KamiGemEffect>();
                lasttime = Time.time;
            }
            SoundManager.Instance.PlaySound(_sfxkamiGem, null, 0);
            // The gem is used and announced before the stored count is lowered by one and the
            // label refreshed.
            Messenger.Broadcast<bool>("PlayerMessage.KAMI_GEM_USED", false);

            int n = DB.getIntForKey("KEY_NO_OF_KAMIGEM");
            n--;
            DB.setIntForKey(n, "KEY_NO_OF_KAMIGEM");
            
            UpdateKamiGemCount();

        }
        else
        {
            // With no gems left, nothing is spent; an upsell message for "kami" is broadcast
            // instead.
            Messenger.Broadcast<string>("GameMessage.OUT_OF_ITEM_UPSELL","kami");
        }
    }

    /// <summary>
    /// Writes the label and DB together so that a later updateStats reads the same value back.
    /// </summary>
    public void SetBoostCount(int boost)
    {
        _boostLabel.text = boost.ToString();
        DB.setIntForKey(boost, "KEY_FOR_NO_OF_BOOST_COINS");
    }

    public void SetMagnetCount(int num)
    {
        _magnetLabel.text = num.ToString();
        DB.setIntForKey(num, "KEY_FOR_NO_OF_MAGNET_COINS");
    }

    public void DisableButton()
    {
        _reviveButton.SetActive(false);
        this._pauseButton.gameObject.SetActive(false);
    }

    public void EnablePauseButton()
    {
        this._pauseButton.gameObject.SetActive(true);
    }

    public void DisplayMarkerMessage(string message, float duration = 1.5f)
    {
        _lblMarkerMessage.text = message;
        _lblMarkerMessage.alpha = 1;
        
        // Alpha is reset to 1 first so that a new message shows fully even if an earlier fade was
        // still running.
        TweenAlpha.Begin(_lblMarkerMessage.gameObject, duration, 0);
    }

    public void UpdateKamiGemCount()
    {
        _LifeLabel.text = DB.getIntForKey("KEY_NO_OF_KAMIGEM").ToString();
    }

    public void UpdateTimeDisplay(int timeRemaining)
    {
        if (timeRemaining < 0) return;

        _lblMarkerTime.text = timeRemaining.ToString();

        // With the default threshold of 5, a value of 6 shows white and a value of 5 shows red;
        // negative values leave the label as it was.
        if (timeRemaining > timeWarningThreshold)
        {
            _lblMarkerTime.color = Color.white;
        }
        else
        {
            _lblMarkerTime.color = Color.red;
        }
    }

    public void UpdateDistanceDisplay(int distance)
    {
        _lblMarkerDistance.text = distance.ToString();
    }

    public void UpdateCurrentMarkerCount(int value)
    {
        _lblMarkerCurr.text = value.ToString();
        currentMarkerCount = value;
        // highestMarkerCount starts at 0 until UpdateHighestMarkerCount sets it, so the first
        // positive count can trigger the slide before any best is known. The slide holds for 2
        // seconds and then transform_Back moves pushdown away.
        if (currentMarkerCount > highestMarkerCount && once)
        {
            pushdown.transform.localPosition = new Vector3(-30, 290, 0);
            Invoke("transform_Back", 2);
            once = false;
        }
    }
    /// <summary>
    /// Invoked by name from UpdateCurrentMarkerCount.
    /// </summary>
    void transform_Back()
    {
        pushdown.transform.localPosition = new Vector3(0, 500, 0);
    }

    public void UpdateHighestMarkerCount(int value)
    {
        highestMarkerCount = value;
        // Logs each friend marker entry in UIHandler.friends_marker; only the label and the stored
        // value affect the HUD.
        for (int i = 0; i < UIHandler.friends_marker.Count; i++) {
            Debug.Log("sort" + UIHandler.friends_marker[i].marker);
            Debug.Log("fetcher" + UIHandler.friends_marker[i].fbid);
        }

        _lblMarkerHigh.text = value.ToString();
    }

    public void DisableDeathEffect()
    {
        this._deathEffect.SetActive(false);
        BlackAndWhiteFlashStart = false;
        // Resetting BallModeDuration as well as the flag stops Update from restarting the effect
        // on the next frame.
        _player.BallModeDuration = 0;
    }
}
