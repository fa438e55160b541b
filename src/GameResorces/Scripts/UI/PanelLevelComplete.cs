/*
 * Shows the level-complete panel with the player's token count and a three-star rating. It loads
 * the next, previous or same level asynchronously from the Level name list, and Update shows the
 * load progress as a percentage.
 */
using UnityEngine;
using System.Collections;

  public class PanelLevelComplete : GenericPanelHandler
  {
    #region "Scene Builder Properties"

    public GameObject _COINSVAL;
    public GameObject _TIMEVAL;
    public int _NO_OF_STARS;
    public GameObject[] Stars;


    public Player _player;

    public StarRating _RATE;
    public string[] Level;

    public UILabel _loadingPercentage;
    bool LoadLevel;
    AsyncOperation async;
    public GameObject _loadingPanel;

    string _currentLevel;

    #endregion

    void Start()
    {

    }
    void OnEnable()
    {
      _currentLevel = Application.loadedLevelName;
      _COINSVAL.GetComponent<UILabel>().text = _player.numTokens.ToString();
      _TIMEVAL.GetComponent<UILabel>().text = "0";
      _RATE.SetStars(Stars);
      _RATE.ActivateStars(3);
      BaseController._savePathPos = Vector3.zero;

    }

    void Update()
    {
      if (!_isBlocked)
      {

      }

      if (LoadLevel)
      {
        // A progress of 0.45 shows as 45%. LoadLevel is set after StartCoroutine, which runs the
        // coroutine up to its yield at once, so async is assigned before this line reads it.
        _loadingPercentage.text = ((int)(async.progress * 100)).ToString() + "%";
      }

    }

    void OnNextPressed(GameObject sender)
    {
      int index = _getcurrentLevelIndex(_currentLevel);
      // Clamp keeps the index inside Level, so Next on the last level reloads it and Prev on the
      // first reloads the first; Level must not be empty.
      StartCoroutine(load(Level[Mathf.Clamp(index + 1, 0, Level.Length - 1)]));
      _loadingPanel.SetActive(true);

      LoadLevel = true;
    }

    void OnRetryPressed(GameObject sender)
    {
      StartCoroutine(load(Application.loadedLevelName));
      _loadingPanel.SetActive(true);

      LoadLevel = true;
    }
    void OnPrevPressed(GameObject sender)
    {
      int index = _getcurrentLevelIndex(_currentLevel);
      StartCoroutine(load(Level[Mathf.Clamp(index - 1, 0, Level.Length - 1)]));
      _loadingPanel.SetActive(true);
      LoadLevel = true;
    }

    int _getcurrentLevelIndex(string _levelName)
    {
      // A name not in Level returns 0, so Next then goes to Level[1].
      int index = 0;
      for (int i = 0; i < Level.Length; i++)
      {
        if (_levelName == Level[i])
        {
          index = i;
          break;
        }
      }
      return index;
    }
    IEnumerator load(string levelName)
    {
      Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
      async = Application.LoadLevelAsync(levelName);
      async.allowSceneActivation = true;
      yield return async;
    }

  }
