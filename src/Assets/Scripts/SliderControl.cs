/*
 * Copies the value of the scene object named "Slider" into the assigned label's text whenever
 * ValueChange is called.
 */
using UnityEngine;

public class SliderControl : MonoBehaviour
{
	public GameObject slider;

	private GameObject sliderObject;

	private void Start()
	{
		// Found in Start, so a ValueChange call that arrives before Start has run would have no
		// object to read.
		this.sliderObject = GameObject.Find("Slider");
	}

	private void Update()
	{
	}

	public void ValueChange()
	{
		this.slider.GetComponent<UILabel>().text = this.sliderObject.GetComponent<UISlider>().value.ToString();
	}
}
