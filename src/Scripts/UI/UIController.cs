/*
 * Runs the main menu. Awake finds the panels by hierarchy path, hides the store, plane selection
 * and scores panels, and calls DB.SetDB. The menu handlers swap which panel is visible, pass
 * leaderboard requests to the UIHandler on the "FB" object, and start an async scene load whose
 * progress Update copies into the loading label and bar. Buying takes two steps: Buyplane caches
 * the plane and opens either the confirmation popup or a timed waiting popup. Then yes deducts the
 * coins, records the plane, and broadcasts UPDATE_STATS and PLANE_SELECTED so that listeners such
 * as PlaneSelectionButtonHandler refresh.
 */
using UnityEngine; 
using System.Collections;
public class UIController : MonoBehaviour {

    public const string flurry_data_sumitted = "flurry_data_sumitted";
    public GameObject _confirmationPopUp;
    public GameObject _waitingPopUp;
    
    GameObject _mainScreen;
    public GameObject _storePanel;
    public GameObject LoadingPanel;
    public UILabel _loadingPercentage;
    private UIProgressBar Progressbar;
    bool LoadLevel;
    AsyncOperation async;
    GameObject _PlaneSelectionScreen;
    
    
    UIHandler _fbUiManager;
    PlaneInfo planeInfo;
    GameObject scoresPanel;
    string FLURRY_API = "YOUR_FLURRY_API_KEY";

	// Use this for initialization
	 void Start () {
        // for flurry analytics

        #region flurry
        if (!PlayerPrefs.HasKey(flurry_data_sumitted))
        {
            // On first launch the key is created as 0 and flipped to 1 in the same call, so the
            // log line appears only once per install.
            PlayerPrefs.SetInt(flurry_data_sumitted, 0);
        }

        if (PlayerPrefs.HasKey(flurry_data_sumitted))
        {
            if (PlayerPrefs.GetInt(flurry_data_sumitted) == 0)
            {
                Debug.Log("flurry first time");
                PlayerPrefs.SetInt(flurry_data_sumitted, 1);
            }
        }
        #endregion
        SoundManager.Instance.PlayBackgroundAudio();
        
	}

    void OnApplicationQuit()
    {
        
    }
	
    void Awake()
    {
        // GameObject.Find returns null for missing or inactive objects, and the SetActive calls
        // below would then throw, so these panels must be active in the scene at start.
        _fbUiManager = GameObject.Find("FB").GetComponent("UIHandler") as UIHandler;
        _PlaneSelectionScreen = GameObject.Find("UI Root/Camera/Anchor/PlaneSelection");
        _mainScreen = GameObject.Find("UI Root/Camera/Anchor/MainScreenPanel");
        _storePanel = GameObject.Find("UI Root/Camera/Anchor/StorePanel");
        scoresPanel = GameObject.Find("UI Root/Camera/Anchor/Scores");
      
        scoresPanel.SetActive(false);
        // Looks for a sibling named "Progress Bar" under the loading label's parent.
        Progressbar = _loadingPercentage.transform.parent.FindChild("Progress Bar").GetComponent<UIProgressBar>();
        
        _storePanel.SetActive(false);
        _PlaneSelectionScreen.SetActive(false);
        DB.SetDB();
    }


    void Update()
   {
       // This check is needed because async stays null until load runs; for example, a progress of
       // 0.45 shows "Loading 45%".
       if (LoadLevel)
       {
            _loadingPercentage.text = "Loading " + ((int)(async.progress * 100)).ToString() + "%";
            Progressbar.value = async.progress;
       }
   }

    
    void OnEnable()
    {
        
    }

    void PlayAudio()
    {
        SoundManager.Instance.PlayBackgroundAudio();
    }
    #region Leaderboard
    
    public void FriendPressed()
    {
        _fbUiManager.LeaderBoardSelectedFB();
    }
    public void LeaderboardPressed()
    {
        _fbUiManager.LeaderBoardSelected();
    }
    
    public void ScoresPressed()
    {
        scoresPanel.SetActive(true);
        _mainScreen.SetActive(false);
        _fbUiManager.MeSelected();
    }
    void ScoreBack()
    {
        _fbUiManager.back();
        scoresPanel.SetActive(false);
        _mainScreen.SetActive(true);
    }

#endregion

    #region planeselection screen
    void PlanePressed()
    {
        _PlaneSelectionScreen.SetActive(true);
        _mainScreen.SetActive(false);
      
    }
    void ChaseModePressed()
    {
        LoadLevel = true;
        StartCoroutine(load("3.2_EndlessMode"));
        _mainScreen.SetActive(false);
        this.LoadingPanel.SetActive(true);
    }
    void StorePressed()
    {
        _storePanel.SetActive(true);
    }
    void PlaneSelectionBack()
    {
        _mainScreen.SetActive(true);
        _PlaneSelectionScreen.SetActive(false);
    }
#endregion

    #region Buy plane
    public void Buyplane(PlaneInfo info)
    {
        planeInfo = info;

        // The comparison is inclusive, so 300 coins can buy a plane priced at 300.
        if (DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS") >= info.price)
        {

            _confirmationPopUp.SetActive(true);
        }
        else
        {
           
            _waitingPopUp.SetActive(true);
            // The waiting popup closes itself two seconds later through HidePopUp.
            Invoke("HidePopUp", 2);
        }
    }
    void yes()
    {
        // Coins are read again here rather than trusting the check in Buyplane; for example, 500
        // coins and a price of 300 leave 200.
        int temp = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS") - planeInfo.price;
        if(temp>=0)
        {
            DB.setIntForKey(temp,"KEY_FOR_NO_OF_TOKEN_COINS");
            // Writes 0 under the plane's own key from PlaneIdentifier.GetDBKey and also makes it
            // the selected plane.
            DB.setIntForKey(0, PlaneIdentifier.GetDBKey(planeInfo.id));
            DB.setIntForKey((int)planeInfo.id, "KEY_FOR_INDEX_OF_SELECTED_PLANE");
        }
        _confirmationPopUp.SetActive(false);
        // These broadcasts are sent whether or not the deduction above took place.
        Messenger.Broadcast<string>("GameMessage.UPDATE_STATS", "GameMessage.UPDATE_STATS");
        Messenger.Broadcast("GameMessage.PLANE_SELECTED", planeInfo);
    }
    void HidePopUp()
    {
        _waitingPopUp.SetActive(false);
    }
    void no()
    {
        _confirmationPopUp.SetActive(false);
    }
  #endregion
    IEnumerator load(string levelName)
    {
        Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
        async = Application.LoadLevelAsync(levelName);
        // With activation allowed, the new scene replaces this one as soon as loading completes.
        async.allowSceneActivation = true;
        yield return async;
    }
}
