/*
 * Keeps one object alive across scenes, and its ShowAdd shows a Chartboost interstitial at the
 * GameOver location.
 */
using System;
using ChartboostSDK;
using UnityEngine;

public class CB : MonoBehaviour
{
	private static bool IsFirstTime = true;

	public string AppIDAndroid;

	public string AppSignatureAndroid;

	public string AppIDiOS;

	public string AppSignatureiOS;

	private void Awake()
	{
		// The static flag survives scene loads, so only the first instance is kept; every later
		// copy destroys itself in Awake.
		if (CB.IsFirstTime)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			CB.IsFirstTime = false;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
	}

	public void ShowAdd()
	{
		Chartboost.showInterstitial(CBLocation.GameOver);
	}
}
