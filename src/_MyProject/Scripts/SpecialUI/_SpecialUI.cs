/*
 * Draws IMGUI buttons that step through four scenes in a fixed order, matched by exact scene name.
 * Every scene except the last gets a Next Level button, and every scene except the first gets a
 * Last Level button. In any other scene nothing is drawn.
 */
using UnityEngine;

public class _SpecialUI : MonoBehaviour 
{
	void OnGUI()
	{
		if(Application.loadedLevelName == "1.1_Normal_NewYork")
		{
			// Next sits 60 px right of center and Last starts 160 px left of it, so the two 100x50
			// buttons flank the middle at the top.
			if( GUI.Button(new Rect(Screen.width * 0.5f + 60, 10, 100, 50), "Next Level"))
			    Application.LoadLevel("1.2_Normal_Subway"); 
		}
		
		if(Application.loadedLevelName == "1.2_Normal_Subway")
		{
			if( GUI.Button(new Rect(Screen.width * 0.5f - 160, 10, 100, 50), "Last Level"))
			    Application.LoadLevel("1.1_Normal_NewYork"); 
			
			if( GUI.Button(new Rect(Screen.width * 0.5f + 60, 10, 100, 50), "Next Level"))
			    Application.LoadLevel("1.3_Normal_Sewer"); 
		}
		
		if(Application.loadedLevelName == "1.3_Normal_Sewer")
		{
			if( GUI.Button(new Rect(Screen.width * 0.5f - 160, 10, 100, 50), "Last Level"))
			    Application.LoadLevel("1.2_Normal_Subway"); 
			
			if( GUI.Button(new Rect(Screen.width * 0.5f + 60, 10, 100, 50), "Next Level"))
			    Application.LoadLevel("1.4_Normal_Harbor"); 
		}
		
		if(Application.loadedLevelName == "1.4_Normal_Harbor")
		{
			if( GUI.Button(new Rect(Screen.width * 0.5f - 160, 10, 100, 50), "Last Level"))
			    Application.LoadLevel("1.3_Normal_Sewer"); 
		}

	}
}
