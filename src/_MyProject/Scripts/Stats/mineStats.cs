/*
 * Shows the player's stored counts of coins, gems, magnets, boosts and markers, plus the best
 * score, on labels under this object. Awake resolves the labels once by child path. OnEnable
 * re-reads every value from DB each time the panel is enabled, so changes made while it was hidden
 * appear.
 */
using System;
using UnityEngine;

public class mineStats : MonoBehaviour
{
	UILabel gold;
	UILabel Gem;
	UILabel magnet;
	UILabel boost;
	UILabel label_score;
	UILabel label_marker;
	// Use this for initialization
	void Awake ()
	{
		// Each child path must exist, or Find returns null and GetComponent throws.
		gold = base.gameObject.transform.Find ("Coin/lblCoin").GetComponent<UILabel>();	
		Gem = base.gameObject.transform.Find ("Gem/lblGem").GetComponent<UILabel>();	
		magnet = base.gameObject.transform.Find ("Magnet/lblMagnet").GetComponent<UILabel>();	
		boost = base.gameObject.transform.Find ("Speed/lblSpeed").GetComponent<UILabel>();	
		
		label_score = base.gameObject.transform.Find ("lblScoreCount").GetComponent<UILabel>();	
		
		label_marker = base.gameObject.transform.Find ("Marker/lblMarker").GetComponent<UILabel>();

	}
	
	void OnEnable ()
	{
		gold.text = DB.getIntForKey ("KEY_FOR_NO_OF_TOKEN_COINS").ToString();
		Gem.text = DB.getIntForKey ("KEY_NO_OF_KAMIGEM").ToString();
		magnet.text =	DB.getIntForKey("KEY_FOR_NO_OF_MAGNET_COINS").ToString();
		boost.text =	DB.getIntForKey ("KEY_FOR_NO_OF_BOOST_COINS").ToString();
		
		// "N0" adds digit grouping in the current culture with no decimals, e.g. 1234567 as
		// "1,234,567" with comma grouping.
		label_score.text = String.Format("{0:N0}", DB.getIntForKey("KEY_FOR_HIGHEST_SCORE_TILL_NOW"));
		
		label_marker.text = DB.getIntForKey ("KEY_FOR_NO_OF_MARKER").ToString();
	}
}
