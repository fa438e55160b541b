/*
 * Steps a value toward a target at speed × delta per call, clamping it so it never passes the
 * target.
 */
using UnityEngine;

public class TweenUtil : MonoBehaviour {

	//these are in x per second
	
	public static float LinearTweenTo(float val, float targetVal, float tweenSpeed, float delta)
	{
		if (val == targetVal) return val;
		
		if (val < targetVal)
		{
			val = val + (tweenSpeed * delta);
			if (val > targetVal) val = targetVal;
		}
		else if (val > targetVal)
		{
			val = val - (tweenSpeed * delta);
			if (val < targetVal ) val = targetVal;
		}
		
		return val;
	}
	
	/// <summary>
	/// Same step, but rising uses tweenUpSpeed and falling uses tweenDownSpeed; val 0, target 1, up
	/// speed 2 and delta 0.1 give 0.2.
	/// </summary>
	public static float LinearTweenUpDown(float val, float targetVal, float tweenUpSpeed, float tweenDownSpeed, float delta)
	{
		if (val == targetVal) return val;
		
		if (val < targetVal)
		{
			val = val + (tweenUpSpeed * delta);
			if (val > targetVal) val = targetVal;
		}
		else if (val > targetVal)
		{
			val = val - (tweenDownSpeed * delta);
			if (val < targetVal ) val = targetVal;
		}
		
		return val;
	}
	
}
