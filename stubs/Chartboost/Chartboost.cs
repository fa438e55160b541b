// Stand-in for the Chartboost ads SDK (ChartboostSDK): Chartboost and CBLocation; no ads are shown, each call prints a line. Not Chartboost's code.
using System;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation GameOver = new CBLocation("GameOver");

		readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static void showInterstitial(CBLocation location)
		{
			Console.WriteLine("[Chartboost stand-in] showInterstitial " + location);
		}
	}
}
