/*
 * Applies the inspector frame-rate value to Unity's target frame rate on Awake.
 */
using UnityEngine;
public class TargetFramerate : MonoBehaviour {
	public int targetFramerate = 60;
	void Awake(){
		Application.targetFrameRate = targetFramerate;
	}
}
