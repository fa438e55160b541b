/*
 * Serializable per-plane data for the inspector: identity, price, prefab, display name, multiplier
 * and unlock marker.
 */
using System;
using UnityEngine;

[Serializable]
public class PlaneInfo
{
	public PlaneIdentifier.PlaneIDs id;

	public int price;

	public GameObject prefab;

	public string planeName;

	public int powerMultiplier;

	public int markerUnlockRequirement;
}
