/*
 * Shows the end-of-level panel. Awake finds the game logic and the panel's message label and
 * vignette, and OnShowBegin picks the message and sound from the game state. Once the panel is
 * shown, a tap or click reloads the current level unless the panel is blocked.
 */
using UnityEngine;

  public class PanelLogicGameOver : GenericPanelHandler
  {
    public AudioClip _sfxTimeOut;
    public AudioClip _sfxLevelComplete;

    #region PRIVATE VARIABLES

    GameLogic _gameLogic;
    UILabel _lblMessage;
    UISprite _imgVignette;

    #endregion

    void Awake()
    {
      Util.Assert(_sfxTimeOut != null, "_sfxTimeOut != null");
      Util.Assert(_sfxLevelComplete != null, "_sfxLevelComplete != null");

      _gameLogic = GameObject.Find("GameLogic").GetComponent("GameLogic") as GameLogic;

      _lblMessage = GameObject.Find("PanelGameOver/LblMessage").GetComponent("UILabel") as UILabel;
      _imgVignette = GameObject.Find("PanelGameOver/ImgVignette").GetComponent("UISprite") as UISprite;
      // The width maps the screen to a space 768 units high, plus 40, so a 1024x768 screen and a
      // 2048x1536 screen both give 1064; the height is fixed at 808 and z is kept.
      _imgVignette.transform.localScale = new Vector3(ScreenUtil.getWidth() * (768f / ScreenUtil.getHeight()) + 40f, 808f, _imgVignette.transform.localScale.z);

      Init("PanelLogicGameOver");
    }

    protected override void OnShowBegin()
    {
      // Any state other than these five leaves the label unchanged and plays no sound.
      if (_gameLogic.gameState == GameState.COMPLETE)
      {
        _lblMessage.text = "Level Complete!";
        SoundManager.Instance.PlaySound(_sfxLevelComplete, null, 0.0f);
      }
      else if (_gameLogic.gameState == GameState.OUTOFTIME)
      {
        _lblMessage.text = "Time Out!";
        SoundManager.Instance.PlaySound(_sfxTimeOut, null, 0.0f);
      }
      else if (_gameLogic.gameState == GameState.OUTOFTOKENS)
      {
        _lblMessage.text = "You are out of Tokens!";
        SoundManager.Instance.PlaySound(_sfxTimeOut, null, 0.0f);
      }
      else if (_gameLogic.gameState == GameState.HITSOMETHING)
      {
        _lblMessage.text = "You hit an obstacle!";
        SoundManager.Instance.PlaySound(_sfxTimeOut, null, 0.0f);
      }
      else if (_gameLogic.gameState == GameState.LIFEEND)
      {
        _lblMessage.text = "Game Over ";
        SoundManager.Instance.PlaySound(_sfxTimeOut, null, 0.0f);
      }
    }

    void PlayAgainPressed()
    {
      Application.LoadLevel(Application.loadedLevel);
    }

    void MainMenuPressed()
    {
      Application.LoadLevel("0_NewUI");
    }

    void Update()
    {
      // Returns unless the panel is unblocked and either the first touch has just begun or the
      // left mouse button was released this frame.
      if (_isBlocked || (Input.touchCount <= 0 || Input.GetTouch(0).phase != TouchPhase.Began) && !Input.GetMouseButtonUp(0))
        return;
      Application.LoadLevel(Application.loadedLevel);
    }
  }
