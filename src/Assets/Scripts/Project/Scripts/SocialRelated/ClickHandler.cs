/*
 * Opens and closes a popup panel, turning off the colliders of four menu buttons while it is shown
 * so that they cannot be clicked underneath it.
 */
using UnityEngine;

public class ClickHandler : MonoBehaviour
{
	public BoxCollider play;

	public BoxCollider leader;

	public BoxCollider coin;

	public BoxCollider plane;

	public UILabel label;

	public UILabel result;

	public UIInput input;

	public void Display()
	{
		this.play.enabled = false;
		this.leader.enabled = false;
		this.coin.enabled = false;
		this.plane.enabled = false;
		// Opening clears only the result text; closing clears the label and the input field
		// instead.
		this.result.text = string.Empty;
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		this.play.enabled = true;
		this.leader.enabled = true;
		this.coin.enabled = true;
		this.plane.enabled = true;
		this.label.text = string.Empty;
		this.input.value = string.Empty;
		base.gameObject.SetActive(false);
	}
}
