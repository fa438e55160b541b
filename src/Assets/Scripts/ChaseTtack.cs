/*
 * One recyclable track block. When the camera passes its end, the block becomes movable, registers
 * once with ChaseTrackManager and hides its first child. moveChaseTrack resets the block's
 * vehicles and places it at the current total track length, extending that length.
 */
using UnityEngine;
using System.Collections;

public class ChaseTtack : MonoBehaviour 
{
	bool _canMove;
	public Camera playerCamera;
	ModularBox modularBox;
	public bool firstBlock = false;
	GameObject child;
	
	
	void Awake()
	{
	}

	// Use this for initialization
	void Start () 
	{
		_canMove = false;
		modularBox = this.GetComponent("ModularBox") as ModularBox;
		if (firstBlock)
		    ChaseTrackManager.Instance.totalTrackLength += modularBox.zScale;
		child = this.gameObject.transform.GetChild(0).gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The !canMove test keeps each pass counted only once until moveChaseTrack clears the
		// flag.
		if (playerCamera.transform.position.z > this.gameObject.transform.position.z + modularBox.zScale && !canMove) 
		{
			_canMove = true;
			++ChaseTrackManager.Instance.numberOfTracksToRandomize;
			child.SetActive(false);
		}
		// The child is shown again once the block's start is within the camera's far clip distance
		// and the camera hasn't passed that start.
		if (playerCamera.transform.position.z + playerCamera.farClipPlane > this.gameObject.transform.position.z)
		{
			if (playerCamera.transform.position.z <= this.gameObject.transform.position.z) {
				child.SetActive(true);
			}
		} 
	}
	
	public void moveChaseTrack()
	{
		if (_canMove) 
		{
			_canMove = false;
			ArrayList children = ObjectUtil.ListAllChildren(this.gameObject, null);
			foreach (GameObject item in children) {
				if (item.tag == "Vehicle")
				{
		            CarController carCont = item.GetComponent<CarController>();
		            carCont.Reset();	
				}
			}
			// x and y are set to 0 rather than kept.
			this.gameObject.transform.position = new Vector3(0, 0, ChaseTrackManager.Instance.totalTrackLength);
			ChaseTrackManager.Instance.totalTrackLength += modularBox.zScale;
		}
	}
	
	public bool canMove
	{
		get { return _canMove; }
		set	{ _canMove = value; }
	}
}
