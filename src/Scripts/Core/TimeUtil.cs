/*
 * Burns CPU in an empty loop of 100,000,000 × factor iterations.
 */
using UnityEngine;

public class TimeUtil : MonoBehaviour {
	
	public static void Slow(float factor = 1.0f)
	{
		int count = (int) (100000000f * factor);
		for (int i = 0; i < count; i++)
		{
		
		}
	}
	
}
