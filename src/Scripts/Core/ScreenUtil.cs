using UnityEngine;

public class ScreenUtil : MonoBehaviour {
	//Hacked due to bugs in screen width and height by Unity!
	public static int getWidth()
	{
		// Both branches return the same value, so the platform check changes nothing.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		 return Screen.width; 
		}
		else {
			return Screen.width ;
		}
	
	}
	
	public static int getHeight()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		 return Screen.height ; 
		}
		else {
			return Screen.height;
		}
	}
	

}
