/*
 * Lets the player tune the tilt smoothing fraction with a slider while the pause object is hidden.
 * The slider value maps to sensitivity ×0.5 with a floor of 0.04. SensitivityValue applies it live
 * to TiltControls.sensitivityController, and Back saves it under "sensitivity", which
 * TiltControls.Start reads.
 */
using UnityEngine;

public class sensitivityPanel :MonoBehaviour
{
	public GameObject pause;
	public UISlider sensitivitySlider;
	void Start ()
	{
		// ×2 inverts the ×0.5 mapping, e.g. a sensitivity of 0.25 puts the slider at 0.5.
		sensitivitySlider.value = TiltControls.sensitivityController*2f;
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	public void SensitivityValue()
	{

		
		TiltControls.sensitivityController = sensitivitySlider.value*0.5f;
		// With the value itself as the upper bound, this clamp only lifts values under 0.04, e.g.
		// slider 0.02 gives 0.01, raised to 0.04.
		TiltControls.sensitivityController = Mathf.Clamp(TiltControls.sensitivityController,0.04f,TiltControls.sensitivityController); 
	}
	
	void OnEnable ()
	{
		
		pause.SetActive(false);
	}
	
	void Back ()
	{
		pause.SetActive(true);
		
		// Applies the same mapping and floor as SensitivityValue, so the saved value matches the
		// live one.
		float sensitiVal = sensitivitySlider.value*0.5f;
		sensitiVal = Mathf.Clamp(sensitiVal,0.04f,sensitiVal);
		PlayerPrefs.SetFloat("sensitivity",sensitiVal);
		
		base.gameObject.SetActive(false);
	}
}
