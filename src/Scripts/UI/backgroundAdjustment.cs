using UnityEngine;

public class backgroundAdjustment : MonoBehaviour
{	
	public UISprite PauseBackground;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Unity's bool conversion is false once the object has been destroyed.
		if(PauseBackground.gameObject)
		{
			UIRoot.GetPixelSizeAdjustment(PauseBackground.gameObject);
		}
	}
}
