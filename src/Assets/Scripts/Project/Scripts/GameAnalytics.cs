/*
 * Forwards gameplay events from the Messenger system to Fabric Answers analytics. Start subscribes
 * a handler to each message, and OnDestroy removes exactly the same pairs so that no handler
 * outlives the object. Marker events are logged as level start and end; item, revive, coin and
 * plane events become custom events, some with one attribute attached.
 */
using System;
using System.Collections.Generic;
using Fabric.Answers;
using UnityEngine;

public class GameAnalytics : MonoBehaviour
{
	/// <summary>
	/// Counts MARKER_REACHED messages rather than storing the largest marker value, and is attached
	/// to Kami Gem events.
	/// </summary>
	private int highestMarkerReached;

	private int distance;

	private void Start()
	{
		Messenger.AddListener<int>("GameMessage.MARKER_REACHED", this.MarkerReached);
		Messenger.AddListener<bool>("PlayerMessage.KAMI_GEM_USED", this.KamiGemUsed);
		Messenger.AddListener<string>("GameMessage.OUT_OF_ITEM_UPSELL", this.handleUpsell);
		Messenger.AddListener<int>("PlayerMessage.PLAYER_REVIVED", this.handlePlayerRevived);
		Messenger.AddListener("PlayerMessage.MAGNET_COIN_USED", this.handleMagnetCoinUsed);
		Messenger.AddListener("PlayerMessage.SPEED_BOOST_USED", this.handleSpeedCoinUsed);
		Messenger.AddListener<PlaneInfo>("GameMessage.PLANE_SELECTED", this.PlaneSelected);
	}

	private void OnDestroy()
	{
		Messenger.RemoveListener<int>("GameMessage.MARKER_REACHED", this.MarkerReached);
		Messenger.RemoveListener<bool>("PlayerMessage.KAMI_GEM_USED", this.KamiGemUsed);
		Messenger.RemoveListener<string>("GameMessage.OUT_OF_ITEM_UPSELL", this.handleUpsell);
		Messenger.RemoveListener<int>("PlayerMessage.PLAYER_REVIVED", this.handlePlayerRevived);
		Messenger.RemoveListener("PlayerMessage.MAGNET_COIN_USED", this.handleMagnetCoinUsed);
		Messenger.RemoveListener("PlayerMessage.SPEED_BOOST_USED", this.handleSpeedCoinUsed);
		Messenger.RemoveListener<PlaneInfo>("GameMessage.PLANE_SELECTED", this.PlaneSelected);
	}

	private void Update()
	{
	}

	private void MarkerReached(int marker)
	{
		// Every marker message counts as finishing the previous level and starting the next:
		// marker 3 logs a start for "3" and an end for "2".
		this.highestMarkerReached++;
		Answers.LogLevelStart(marker.ToString(), null);
		Answers.LogLevelEnd((marker - 1).ToString(), default(double?), default(bool?), null);
	}

	public void KamiGemUsed(bool revived)
	{
		Answers.LogCustom("Kami Gem Used", new Dictionary<string, object>
		{
			{
				"Marker",
				this.highestMarkerReached.ToString()
			}
		});
	}

	private void handleUpsell(string type)
	{
		Answers.LogCustom("Out Of Item Upsell", new Dictionary<string, object>
		{
			{
				"Item Type",
				type
			}
		});
	}

	private void handlePlayerRevived(int numTokens)
	{
		// Sends the token count as a number, while the other handlers in this class send their
		// values as strings.
		Answers.LogCustom("Player Revived", new Dictionary<string, object>
		{
			{
				"Tokens Remaining",
				numTokens
			}
		});
	}

	private void handleMagnetCoinUsed()
	{
		Answers.LogCustom("Magnet Coin Used", null);
	}

	private void handleSpeedCoinUsed()
	{
		Answers.LogCustom("Speed Coin Used", null);
	}

	private void PlaneSelected(PlaneInfo planeInfo)
	{
		// Fires for each PLANE_SELECTED broadcast, including the one sent by the plane list on
		// startup.
		Answers.LogCustom("Plane Selected", new Dictionary<string, object>
		{
			{
				"Plane Name",
				planeInfo.planeName
			}
		});
	}
}
