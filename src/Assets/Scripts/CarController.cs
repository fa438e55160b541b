/*
 * Drives a vehicle along its own right axis once the player gets close, through NOT_STARTED,
 * ACCELERATING, DRIVING, DECELERATING and COMPLETE. The start position is stored in world space in
 * NormalMode and in local space otherwise, and Reset restores it. OnEnable and Reset set the drive
 * state back to NOT_STARTED. A SONIC_BOOM_ACTIVATED message hides the car when it is near the
 * player. Freeze and Unfreeze switch the component off and on, which stops and resumes Update.
 */
using UnityEngine;

public class CarController : ExtendedMonoBehaviour
{
	/// <summary>
	/// Added to the car's z so that the car's front, not its center, is compared with the player.
	/// </summary>
	private	const float		HALF_CAR_LENGTH			= 4.0f;
    
	public bool 		_printLogs;
	public float        acceleration            = 3.0f;
    public float        deceleration            = 6.0f;
    public float        maxSpeed                = 6.0f;
	
    public float        activationDistance      = 50.0f;
	public float        distanceTillStop        = 60.0f;
	
	public bool standsStill;
	
	public Vector3		_initialPos				= new Vector3();
	
	private Player      _player                 = null;
	
	private bool        _frozen                 = false;
	private DriveState  _driveState             = DriveState.NOT_STARTED;
	private float       _distanceDriven         = 0.0f;
	private float       _currSpeed              = 0.0f;
	private GameObject gameLogic;
	
	enum DriveState
	{
		NOT_STARTED,
		ACCELERATING,
		DRIVING,
		DECELERATING,
		COMPLETE
	}
	
	void Awake()
	{		
		// Asks the instantiator for the player and gets onPlayerExists as a callback; if nothing
		// comes back now, it falls back to the object named "Player".
		_player = InstantiatorManager.GetInstanceOfType(Player.id, false, onPlayerExists) as Player;
        if(_player == null)
        {
            _player = GameObject.Find("Player").GetComponent("Player") as Player;
        }
		
        gameLogic = GameObject.Find("GameLogic");
        if(gameLogic.GetComponent<GameLogic>().gameMode.Equals(GameMode.NormalMode))
        {
            _initialPos = transform.position; 
        } else
        {
            _initialPos = transform.localPosition;
        }
        
		Reset();

		// Subscribes for the object's lifetime; HandleMessages receives every message sent on this
		// channel.
		Messenger.AddListener<string>("SONIC_BOOM_ACTIVATED", HandleMessages);
	}
	
	void onPlayerExists(Component player)
	{
	    _player = (Player)player;
	}
	
	void OnEnable()
	{		
		_driveState = DriveState.NOT_STARTED;
        _distanceDriven = 0.0f;
        _currSpeed = 0.0f;
		
		transform.localPosition = _initialPos;
	}
	
	/// <summary>
	/// Records the start position again at Start, after Awake and OnEnable, using the same space
	/// rule as Awake.
	/// </summary>
	void Start()
	{
	    if(gameLogic.GetComponent<GameLogic>().gameMode.Equals(GameMode.NormalMode))
		{
            _initialPos = transform.position; 
        } else
        {
            _initialPos = transform.localPosition;
        }
	}
	
	public void Reset()
	{
        gameLogic = GameObject.Find("GameLogic");
		_driveState = DriveState.NOT_STARTED;
        _distanceDriven = 0.0f;
        _currSpeed = 0.0f;
		
		if(gameLogic.GetComponent<GameLogic>().gameMode.Equals(GameMode.NormalMode))
		{
            transform.position = _initialPos;
        } else
        {
            transform.localPosition = _initialPos;
        }
	}
	
	/// <summary>
	/// The asserts require strict alternation: a second Freeze without Unfreeze fails the assert.
	/// </summary>
	public void Freeze()
	{
		Util.Assert(_frozen == false, "_frozen == false");
		
	    _frozen = true;
	    enabled = false;
	}
	
	public void Unfreeze()
	{
		Util.Assert(_frozen == true, "_frozen == true");
		
	    _frozen = false;
	    enabled = true;
	}
	
	/// <summary>
	/// The car moves only while the game is RUNNING or LIFEISABOUTTOEND and standsStill is off. The
	/// switch has no DRIVING case, because the switch to DECELERATING happens after the move. With
	/// acceleration 3 and maxSpeed 6, it reaches full speed in 2 seconds; with deceleration 6, it
	/// stops 1 second after braking starts.
	/// </summary>
	void Update () 
	{		
	    //if the player has already passed the car or the player is in kami mode, the car does not move
		if(transform.position.z + HALF_CAR_LENGTH < _player.position.z || gameLogic.GetComponent<GameLogic>()._kamigemEnabled) return;
		
		if(gameLogic.GetComponent<GameLogic>().gameState.Equals(GameState.RUNNING) || gameLogic.GetComponent<GameLogic>().gameState.Equals(GameState.LIFEISABOUTTOEND))
		{
			if(!standsStill)
			{
				switch (_driveState)
				{
					case DriveState.NOT_STARTED:
						// Starts once the player's z is within activationDistance before the car;
						// with 50 and the car at z 200, that is past z 150.
						if(_player.position.z > transform.position.z - activationDistance)
						{
							_driveState = DriveState.ACCELERATING;
							ActivateObjectAndChildren(true);
						}
						break;
						
					case DriveState.ACCELERATING:
						_currSpeed += acceleration * Time.deltaTime;
						
						if(_currSpeed >= maxSpeed)
						{
							_currSpeed = maxSpeed;
							_driveState = DriveState.DRIVING;
						}
						break;
					
					case DriveState.DECELERATING:
						_currSpeed -= deceleration * Time.deltaTime;
						
						if(_currSpeed <= 0.0f)
						{
							_currSpeed = 0.0f;
							_driveState = DriveState.COMPLETE;
						}
						break;
				}
				
				if(_driveState == DriveState.ACCELERATING || _driveState == DriveState.DRIVING || _driveState == DriveState.DECELERATING)
				{
					float delta = Time.deltaTime * _currSpeed;
		            // Moves along transform.right, so the car's rotation sets its direction of
		            // travel.
		            Vector3 newPosition = transform.position + transform.right * delta;
		            // Distance builds up during acceleration too, so braking starts once the total
		            // since start, not just the DRIVING distance, exceeds distanceTillStop.
		            _distanceDriven += delta;
		            
		            transform.position = newPosition;

		            if(_driveState == DriveState.DRIVING && _distanceDriven > distanceTillStop)
					{
						_driveState = DriveState.DECELERATING;
					}
				}
			}
		}
	}
	
	
	public void HandleMessages(string type) {
		switch(type)
		{
			case "SONIC_BOOM_ACTIVATED":
				// Hides the car if its front is less than 60 units ahead of the player; cars
				// behind also pass this test, since the difference is negative.
				if(transform.position.z + HALF_CAR_LENGTH - _player.position.z < 60)
				{
					gameObject.SetActive(false);
				}
				break;
			default:
				// Any other message type throws.
				throw new System.Exception("Unsupported message type!");
		}
	}
}
