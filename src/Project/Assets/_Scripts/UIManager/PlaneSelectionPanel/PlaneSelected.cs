/*
 * Labels one plane button and highlights it when it is selected. Clicked broadcasts this button's
 * PlaneInfo as PLANE_SELECTED, and every enabled PlaneSelected then restyles its own label:
 * outlined at 90 if the id matches, plain at 63 if not. PlaneInfo must be assigned before
 * UpdateDisplay or any selection message.
 */
using UnityEngine;

public class PlaneSelected : MonoBehaviour 
{

	private PlaneInfo 	planeInfo;
	private UILabel		lblName;

	private int			defaultFontSize		= 63;
	private int			upscaleFontSize		= 90;

	private void Awake()
	{
		lblName = GetComponentInChildren<UILabel>();
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		Messenger.AddListener<PlaneInfo>("GameMessage.PLANE_SELECTED", PlanePressed);
	}
	
	private void OnDisable()
	{
		Messenger.RemoveListener<PlaneInfo>("GameMessage.PLANE_SELECTED", PlanePressed);
	}
	
	private void PlanePressed(PlaneInfo info)
	{
		if (info.id != this.planeInfo.id)
		{
            lblName.effectStyle = UILabel.Effect.None;
			lblName.fontSize = this.defaultFontSize;
		}
		else
		{
			lblName.effectStyle = UILabel.Effect.Outline;
            lblName.effectDistance = new Vector2(2.0f,2.0f);
            lblName.fontSize = this.upscaleFontSize;
		}
	}

	public void Clicked()
	{
		// This instance also receives its own broadcast, so it highlights itself through
		// PlanePressed like every other listener.
		Messenger.Broadcast<PlaneInfo>("GameMessage.PLANE_SELECTED", this.planeInfo);	
	}

	public void UpdateDisplay()
	{
		// Shows the display name from PlaneIdentifier, for example "Golden" for KAMI.
		lblName.text = PlaneIdentifier.GetName(planeInfo.id);
	}

	public PlaneInfo PlaneInfo
	{
		get { return this.planeInfo; }
		set { this.planeInfo = value; }
	}
}
