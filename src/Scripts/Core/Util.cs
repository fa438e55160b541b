/*
 * Logging helpers: a soft assert that warns instead of throwing, a log emitted only in debug
 * builds, and a log gated by the caller's condition.
 */
using UnityEngine;

public class Util : MonoBehaviour {

    public static void Assert(bool condition, string message)
    {
        if (!condition)
        {
            Debug.LogWarning("ASSERT: " + condition + " : " + message);
        }
    }

    public static void Log(string message)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(message);
        }
    }
	
	public static void LogWithCondition(bool condition, string message)
    {
        if (condition)
        {
            Debug.Log(message);
        }
    }
}
