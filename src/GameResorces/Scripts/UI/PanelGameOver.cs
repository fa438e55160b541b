/*
 * Fills the game-over panel from saved score, coin, gem and marker values each time it is shown,
 * saves and submits a new high score, and lets the player replay the current scene or return to
 * the menu scene. A buttonsDisabled flag, reset on every enable, lets only the first button press
 * take effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PanelGameOver : MonoBehaviour
  {

    #region "Scene Builder Properties"

    public GameObject _scoreCountLabel;
    public GameObject coinsLabel;
    public GameObject MarkerLabel;
    public GameObject kamiGemlabel;

    public UILabel _loadingPercentage;



    AsyncOperation async;
    public GameObject _loadingPanel;
    public Player _player;

    [HideInInspector]
    public StorePanelController _storePanel;

    bool _loadingStarted;

    bool buttonsDisabled = false;

    public UIButton quitButton;
    public UIButton playButton;
    public UILabel playLabel;
    public UISprite loaderSpinner;

    #endregion

    void OnEnable()
    {
      // Resetting here brings back buttons that an earlier press disabled, because the panel can
      // be shown again.
      buttonsDisabled = false;
      quitButton.isEnabled = true;
      playButton.isEnabled = true;
      playLabel.enabled = true;
      loaderSpinner.enabled = false;

      BaseController._savePathPos = Vector3.zero;
      if (_player == null)
        _player = GameObject.Find("Player").GetComponent<Player>();

      int score = DB.getIntForKey("KEY_FOR_CURRENT_SCORE");
      _scoreCountLabel.GetComponent<UILabel>().text = score.ToString();
      coinsLabel.GetComponent<UILabel>().text = DB.getIntForKey("KEY_FOR_NO_OF_TOKEN_COINS").ToString();
      kamiGemlabel.GetComponent<UILabel>().text = DB.getIntForKey("KEY_NO_OF_KAMIGEM").ToString();

      // Only a strictly higher score is saved and submitted; a tie changes nothing.
      if (DB.getIntForKey("KEY_FOR_HIGHEST_SCORE_TILL_NOW") < score)
      {
        DB.setIntForKey(score, "KEY_FOR_HIGHEST_SCORE_TILL_NOW");

        StatSubmit statSubmit = GameObject.Find("StatsSubmit").GetComponent<StatSubmit>();
        statSubmit.SubmitStats(score);
      }

      // The marker count is shown only on an instance with this exact clone name.
      if (gameObject.name == "PanelGameOverAwesome(Clone)")
      {
        UILabel marker = gameObject.transform.FindChild("Label_Marker").GetComponent<UILabel>();
        marker.text = "marker " + DB.getIntForKey("KEY_FOR_NO_OF_MARKER");
      }

    }

    public void PlayAgainPressed()
    {
      if (buttonsDisabled)
        return;

      // The play button itself stays enabled, so this flag is what stops repeat presses from
      // starting a second load.
      buttonsDisabled = true;

      quitButton.isEnabled = false;
      playLabel.enabled = false;
      loaderSpinner.enabled = true;

      StartCoroutine(load(Application.loadedLevelName));
    }

    public void MainMenuPressed()
    {
      if (buttonsDisabled)
        return;

      buttonsDisabled = true;

      quitButton.isEnabled = false;
      playButton.isEnabled = false;

      // Loads the menu synchronously, while replay loads asynchronously through load.
      SceneManager.LoadScene("0_NewUI");
    }
    private void StorePressed()
    {
      _storePanel.gameObject.SetActive(true);
      gameObject.SetActive(false);
    }

    IEnumerator load(string levelName)
    {
      Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
      async = Application.LoadLevelAsync(levelName);
      yield return async;
    }
  }
