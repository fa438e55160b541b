/*
 * Runs the pause menu. Resume goes back to GameLogic, and Restart and Exit both start an
 * asynchronous scene load. While that load runs, Update shows its progress as a percentage label
 * and a progress bar. Awake finds the loading panel as a sibling under this object's parent and
 * finds the bar next to the percentage label.
 */
using System;
using UnityEngine;

public class PanelLogicPause : GenericPanelHandler
{	
	private GameLogic                _gameLogic;
	public  GameObject     _deathPanel;
	public  GameObject     _loadingPanel;
	public  UILabel	       _loadingPercentage;
	private bool 			LoadLevel ;
	private AsyncOperation async;
	public GameObject  sensi;
	private UIProgressBar Progressbar;
    private void Awake()                                             
	{
		this._gameLogic = GameObject.Find("GameLogic").GetComponent("GameLogic") as GameLogic;
		LoadLevel = false;
        // The hierarchy must contain LoadingPanel under the same parent, LoadingPer under it, and
        // "Progress Bar" as a sibling of LoadingPer.
        _loadingPanel = base.gameObject.transform.parent.transform.FindChild ("LoadingPanel").gameObject;
        _loadingPercentage = _loadingPanel.transform.FindChild("LoadingPer").GetComponent<UILabel>();
        Progressbar =_loadingPercentage.transform.parent.FindChild("Progress Bar").GetComponent<UIProgressBar>();
			
        Init("PanelLogicPause");
	}

	private void Update()
	{
        if (!_isBlocked)
        {
        }
        // LoadLevel is set only after StartCoroutine(load) has run up to its yield, so async has
        // already been assigned by the time this reads it. For example, a progress of 0.45 shows
        // "loading 45%".
        if (LoadLevel) {
            _loadingPercentage.text = "loading " +((int)( async.progress*100)).ToString()+ "%";
            Progressbar.value = async.progress;
        }
	}
	
	private void OnResumePressed(GameObject Sender)
	{
        Debug.Log("Attempt show InterstitialAd");
        MoPub.showInterstitialAd("YOUR_MOPUB_AD_UNIT_ID");
        this._gameLogic.ResumeGame();
	}

	private void OnRestartPressed(GameObject Sender)
	{
		// Just reload the current level
        BaseController._savePathPos = Vector3.zero;
        
        // Reloads the scene currently loaded, from the start, after clearing the saved path
        // position.
        this.StartCoroutine(load(Application.loadedLevelName));
        
        _loadingPanel.SetActive(true);
        _loadingPanel.transform.localPosition = new Vector3(0,30,0);
        LoadLevel = true;

	}

	private void OnExitPressed(GameObject Sender)
	{
		
        BaseController._savePathPos = Vector3.zero;
        
        _loadingPanel.SetActive(true);
        // Loads the scene named "0_NewUI" instead of the current one.
        this.StartCoroutine(load("0_NewUI"));
        LoadLevel = true;

	}

	private void OnControlsPressed(GameObject sender)
	{
	
		sensi.SetActive (true);
	}


	/// <summary>
	/// The code before the yield runs at once inside StartCoroutine and stores the operation in
	/// async; activation is allowed, so the scene switches as soon as loading finishes.
	/// </summary>
	private System.Collections.IEnumerator load (string levelName) {
		
		Debug.LogWarning ("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		async =	Application.LoadLevelAsync (levelName);
		Debug.Log ("Async NotLoaded");	
		async.allowSceneActivation = true;
		yield return async; 
	}


}
