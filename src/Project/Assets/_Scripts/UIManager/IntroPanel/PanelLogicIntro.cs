/*
 * Runs the intro panel: it sizes the vignette to the screen, and the first unblocked tap or mouse
 * release clears the saved path position and tells GameLogic to zoom in and start the game.
 */
using UnityEngine;

public class PanelLogicIntro : GenericPanelHandler
{
    private GameLogic       _gameLogic;

    private UISprite        _imgVignette;

    private void Awake()
    {
        this._gameLogic = GameObject.Find("GameLogic").GetComponent("GameLogic") as GameLogic;
        BaseController._savePathPos = Vector3.zero;
        _imgVignette = GameObject.Find ("PanelIntro/ImgVignette").GetComponent ("UISprite") as UISprite;
        // The same width formula as the HUD vignette: screen width scaled to a 768-high reference,
        // plus 40.
        _imgVignette.transform.localScale = new Vector3( (ScreenUtil.getWidth() * (768f/ScreenUtil.getHeight())) + 40f, 808f, _imgVignette.transform.localScale.z );
        
        Init("PanelLogicIntro");
    }

	private void Update()
	{
        if (!_isBlocked)
        {
            if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonUp(0))
            {
                BaseController._savePathPos = Vector3.zero;
                // Fires on every qualifying frame until the panel becomes blocked or is disabled.
                this._gameLogic.PlayZoomInAndStartGame();
            }
        }
           
	}

}
