// Stand-in for the MoPub ads SDK: MoPub; no ads are loaded or shown, each call prints a line. Not MoPub's code.
using System;

public static class MoPub
{
	public static void loadPluginsForAdUnits(string[] adUnitIds)
	{
		Console.WriteLine("[MoPub stand-in] loadPluginsForAdUnits " + string.Join(", ", adUnitIds));
	}

	// The game gives no keywords.
	public static void requestInterstitialAd(string adUnitId, string keywords)
	{
		Console.WriteLine("[MoPub stand-in] requestInterstitialAd " + adUnitId);
	}

	public static void showInterstitialAd(string adUnitId)
	{
		Console.WriteLine("[MoPub stand-in] showInterstitialAd " + adUnitId);
	}
}
