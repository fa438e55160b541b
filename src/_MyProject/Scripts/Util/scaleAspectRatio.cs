/*
 * Scales the object uniformly, once in Start, by the screen's long-to-short side ratio divided by
 * 1.777273, so a screen at that ratio keeps scale 1.
 */
using UnityEngine;

public class scaleAspectRatio :MonoBehaviour
{
	float aspectRatio;
	float iPhone5Ratio = 1.777273f;
	
	void Start ()
	{
		int width = Screen.width;
		int height = Screen.height;
			
		// Dividing the longer side by the shorter makes orientation irrelevant; 1024x768 gives
		// 1.3333, so the scale is about 0.75.
		if(width>height)
		{
			aspectRatio = (float)width / (float)height;
		}
		else
		{
			aspectRatio =(float)height /(float) width;
		}
		ScaleDependingOnAspectRatio();
	}
	
	void ScaleDependingOnAspectRatio()
	{
		float scaleWidth = aspectRatio/iPhone5Ratio;
		
		transform.localScale = new Vector3(scaleWidth,scaleWidth,scaleWidth);
	}
}
