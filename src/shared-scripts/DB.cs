/*
 * Reads and writes saved integers in PlayerPrefs, returning 0 for a missing key. SetDB seeds
 * first-launch values only when no selected plane is stored yet, so later calls change nothing.
 */
using System;
using UnityEngine;

public static class DB
{
	public static int getIntForKey(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void setIntForKey(int value, string key)
	{
		PlayerPrefs.SetInt(key, value);
	}

	// first launch: tutorial on, the default plane selected, every other plane locked
	public static void SetDB()
	{
		if (PlayerPrefs.HasKey("KEY_FOR_INDEX_OF_SELECTED_PLANE"))
		{
			return;
		}

		setIntForKey(1, "KEY_FOR_LAUNCH_FIRST_TIME");
		setIntForKey((int)PlaneIdentifier.PlaneIDs.DEFAULT, "KEY_FOR_INDEX_OF_SELECTED_PLANE");

		foreach (PlaneIdentifier.PlaneIDs id in Enum.GetValues(typeof(PlaneIdentifier.PlaneIDs)))
		{
			if (id != PlaneIdentifier.PlaneIDs.DEFAULT)
			{
				setIntForKey(1, PlaneIdentifier.GetDBKey(id));
			}
		}
	}
}
