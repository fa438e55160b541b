/*
 * Switches which UI panels are visible in response to game-state messages broadcast through
 * Messenger. Awake publishes the instance, finds the scene's Marker and subscribes to the
 * out-of-item upsell; OnEnable and OnDisable attach and detach the game-state and difficulty
 * handlers. A prepared game shows the difficulty panel, and picking a difficulty swaps it for the
 * intro. Pause and resume swap the HUD and pause panels. Game over spawns one of two game-over
 * prefabs under Anchor and hands it the loading and store references.
 */
using Facebook.Unity;
using UnityEngine;

public class UiManager : MonoBehaviour
{
    public PanelLogicIntro _panelLogicIntro;
    public PanelLogicHUD _panelLogicHUD;
    public PanelLogicPause _panelLogicPause;
    public PanelDifficulty _panelDifficulty;
    public PanelGameOver _gameOverpanelAwesome;
    public PanelGameOver _gameOverpanelSorry;
    public GameObject Anchor;
    public PanelLevelComplete _panelLevelComplete;
    public UIPanel _loadingPanel;
    public StorePanelController _storePanel;
    public GameLogic _gameLogic;
    private DeathMessage _deathMessage;
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other scripts reach.
    /// </summary>
    public static UiManager Instance;
    public GameObject TutorialPanel;
    /// <summary>
    /// Handed to each spawned game-over panel as its loading-percentage label.
    /// </summary>
    public UILabel per;
    private Marker _marker;
    private bool _firstGame = true;
   
    
    void Start()
    {
        // Verifies the four panel references assigned in the inspector, since HandleMessages uses
        // them without null checks.
        Util.Assert(_panelLogicIntro != null, "_panelLogicIntro != null");
        Util.Assert(_panelLogicHUD != null, "_panelLogicHUD != null");
        Util.Assert(_panelLogicPause != null, "_panelLogicPause != null");
        Util.Assert(_panelDifficulty != null, "_panelDifficulty != null");
    }

    void Awake()
    {
        Instance = this;
        // Requires a scene object named "Marker" carrying a Marker component; GameObject.Find
        // returns null otherwise and GetComponent would then throw.
        _marker = GameObject.Find("Marker").GetComponent<Marker>();
        // Subscribed in Awake and removed in OnDestroy rather than OnEnable/OnDisable, so the
        // upsell is handled even while this component is disabled.
        Messenger.AddListener<string>(GameMessage.OUT_OF_ITEM_UPSELL, handleUpsell);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener<string>(GameMessage.OUT_OF_ITEM_UPSELL, handleUpsell);
    }

    /// <summary>
    /// The type argument is ignored: any upsell pauses the game, hides the HUD's death effect and
    /// opens the store.
    /// </summary>
    void handleUpsell(string type)
    {
        _gameLogic.PauseGame();
        _panelLogicHUD._deathEffect.SetActive(false);
        _storePanel.gameObject.SetActive(true);
    }

    void OnEnable()
    {
        Messenger.AddListener<string>(GameMessage.GAME_PREPARED, HandleMessages);
        Messenger.AddListener<string>(GameMessage.GAME_STARTED, HandleMessages);
        Messenger.AddListener<string>(GameMessage.GAME_PAUSED, HandleMessages);
        Messenger.AddListener<string>(GameMessage.GAME_RESUMED, HandleMessages);
        Messenger.AddListener<string>(GameMessage.GAME_ENDED, HandleMessages);
        Messenger.AddListener<string>(GameMessage.GAME_OVER, HandleMessages);
        Messenger.AddListener<string>(GameMessage.GAME_TUTORIAL, HandleMessages);
        Messenger.AddListener<Difficulty>(GameMessage.DIFFICULTY_CHANGED, DifficultyChanged);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<string>(GameMessage.GAME_PREPARED, HandleMessages);
        Messenger.RemoveListener<string>(GameMessage.GAME_STARTED, HandleMessages);
        Messenger.RemoveListener<string>(GameMessage.GAME_PAUSED, HandleMessages);
        Messenger.RemoveListener<string>(GameMessage.GAME_RESUMED, HandleMessages);
        Messenger.RemoveListener<string>(GameMessage.GAME_ENDED, HandleMessages);
        Messenger.RemoveListener<string>(GameMessage.GAME_OVER, HandleMessages);
        Messenger.RemoveListener<string>(GameMessage.GAME_TUTORIAL, HandleMessages);
        Messenger.RemoveListener<Difficulty>(GameMessage.DIFFICULTY_CHANGED, DifficultyChanged);
    }

    /// <summary>
    /// GAME_STARTED and GAME_TUTORIAL are accepted with no action; any message name not listed
    /// throws.
    /// </summary>
    public void HandleMessages(string type)
    {
        Debug.Log("MESSAGE RECEIVED" + type);
        switch (type)
        {
            case GameMessage.GAME_PREPARED:
                _panelDifficulty.Show();
                break;
            case GameMessage.GAME_STARTED:
                break;
            case GameMessage.GAME_PAUSED:
                _panelLogicHUD.HideImmidiate();
                _panelLogicPause.Show();
                break;
            case GameMessage.GAME_RESUMED:
                _panelLogicHUD.Show();
                _panelLogicPause.Hide();
                _panelLogicHUD._player.CheckReviveStatus();
                break;
            case GameMessage.GAME_ENDED:
                _panelLogicHUD.Hide();
                _panelLevelComplete.Show();
                break;
            case GameMessage.GAME_OVER:
                _panelLogicHUD.Hide();
                PanelGameOver panel = null;
                // A newly achieved marker selects the "awesome" prefab, otherwise the "sorry" one.
                if (_marker.NewMarkerAchieved)
                {
                    panel = (PanelGameOver) Instantiate(_gameOverpanelAwesome, new Vector3(0, 0, 0),
                        Quaternion.identity);
                }
                else
                {
                    panel = (PanelGameOver) Instantiate(_gameOverpanelSorry, new Vector3(0, 0, 0),
                        Quaternion.identity);
                }

                // Assigning transform.parent keeps world scale and so rewrites localScale under
                // Anchor. Saving and restoring it keeps the prefab's own local scale.
                Vector3 scale = panel.transform.localScale;
                panel.transform.parent = Anchor.transform;
                panel.transform.localScale = scale;
                // These are scene objects, so the spawned panel receives them here.
                panel._loadingPanel = _loadingPanel.gameObject;
                panel._loadingPercentage = per;
                panel._storePanel = _storePanel;
                // Centers the panel on Anchor after reparenting.
                panel.gameObject.transform.localPosition = new Vector3(0, 0, 0);
                panel.gameObject.SetActive(true);
                break;
            case GameMessage.GAME_TUTORIAL:
                break;
            default:
                throw new System.Exception("Unsupported message type!");
        }
    }

    /// <summary>
    /// The chosen difficulty value is not used here; any choice just moves from the difficulty
    /// panel to the intro.
    /// </summary>
    public void DifficultyChanged(Difficulty difficulty)
    {
        _panelDifficulty.Hide();
        _panelLogicIntro.Show();
    }

    public void HideIntro()
    {
        // Hide runs only when the intro is currently shown.
        if (_panelLogicIntro.isShown)
        {
            _panelLogicIntro.Hide();
        }
    }

    public void ShowInGameHud()
    {
        _panelLogicHUD.Show();
    }

    /// <summary>
    /// Logs either the raw response or the error text from a Facebook SDK result.
    /// </summary>
    void LogCallback(ResultBase result)
    {
        if (result.Error == null)
        {
            Debug.Log("result " + result.RawResult);
        }
        else
        {
            Debug.Log("error " + result.Error.ToString());
        }
    }
    public DeathMessage DeathMessage
    {
        get { return _deathMessage; }
        set { _deathMessage = value; }
    }
}
