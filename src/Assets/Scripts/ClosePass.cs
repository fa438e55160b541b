/*
 * Marks a close pass: any object entering the trigger clears the player's collision flag, and when
 * the Player leaves without a collision, the pickup is reported. _collisionOccured is never reset,
 * so each object awards at most once.
 */
using UnityEngine;

public class ClosePass : MonoBehaviour
{	
	public Player				_player;
	public string _type = "close_pass";
    
	private	bool				_collisionOccured;
    
	void Awake ()
	{
		if(_player == null)
		{
			_player = GameObject.Find("Player").GetComponent<Player>(); // should only be doing this once, for speed. 
		}
	}
	
	void Start ()
	{
    }
    
	void Update ()
	{
		
	}
	
	void OnTriggerEnter(Collider other)  
	{
        _player._CollisionDetected = false;
    }
	
	void OnTriggerExit(Collider other)  
	{
		if(other.tag == "Player")
		{
			if(!_collisionOccured && !_player._CollisionDetected)
			{
	            _collisionOccured = true;
	            _player.SetItemPickedUp(_type, transform.position);
			}
		}
	}
}
