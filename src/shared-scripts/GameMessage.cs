/*
 * Event keys for Messenger broadcasts, grouped by sender or topic. Each value is the class name
 * plus the constant's name, so no two keys collide. GameLogic sends its game-state keys with the
 * key itself as the string argument.
 */
using System;
using UnityEngine;

public class GameMessage {
	// GameLogic.cs
	public const String GAME_PREPARED = "GameMessage.GAME_PREPARED";
	public const String GAME_STARTED = "GameMessage.GAME_STARTED";
	public const String GAME_PAUSED = "GameMessage.GAME_PAUSED";
	public const String GAME_RESUMED = "GameMessage.GAME_RESUMED";
	public const String GAME_ENDED = "GameMessage.GAME_ENDED";
	public const String GAME_OVER = "GameMessage.GAME_OVER";
	public const String GAME_TUTORIAL = "GameMessage.GAME_TUTORIAL";
	public const String GAME_KAMISCREEN = "GameMessage.GAME_KAMISCREEN";
	
	/// <summary>
	/// Listeners fix the payload per key: PickupItem expects a Difficulty, an int for markers and
	/// two Vector3 for coin counts.
	/// </summary>
	public const String DIFFICULTY_CHANGED = "GameMessage.DIFFICULTY_CHANGED";
	public const String MARKER_REACHED = "GameMessage.MARKER_REACHED";
	public const String MARKER_DO_COIN_COUNT = "GameMessage.MARKER_DO_COIN_COUNT";

	public const String PLANE_SELECTED = "GameMessage.PLANE_SELECTED";
	public const String UPDATE_STATS = "GameMessage.UPDATE_STATS";

	public const String IAP_SUCCESSFULL = "GameMessage.IAP_SUCCESSFULL";
	public const String IAP_FAILED = "GameMessage.IAP_FAILED";
	public const String IAP_CANCLED = "GameMessage.IAP_CANCLED";
	public const String IAP_PRODUCT_RECEIVED = "GameMessage.IAP_PRODUCT_RECEIVED";

	public const String IMAGE_FETCHED = "GameMessage.IMAGE_FETCHED";
	public const String OUT_OF_ITEM_UPSELL = "GameMessage.OUT_OF_ITEM_UPSELL";
}
