/*
 * Drives the ball-mode player on each physics step. It reads lateral input, smooths it to gauge
 * how abrupt a move is, and writes a Rigidbody velocity whose forward axis depends on the move
 * direction: FORWARD moves along z with sideways on x, and RIGHT moves along x with sideways on z.
 * When the ball is stuck, the velocity is pushed away from the last collision object. The sideways
 * speed is clamped, and outward motion is cancelled at the edges of a band _movementWidth wide
 * centred on pathPos. Trigger entries change the shared Player.direction at turn markers, raise
 * the swipe events and toggle water effects. Update raises CollisionDetected while the ball
 * presses against a band edge.
 */
using System.Collections;
using UnityEngine;

public class BallController : BaseController
{
    /// <summary>
    /// Added to velocity.x on every stuck physics step; objects whose parent is tagged "Vehicle"
    /// get the larger push.
    /// </summary>
    private const float UNSTUCK_FORCE_STATIC = 3.0f;
    private const float UNSTUCK_FORCE_VEHICLES = 12.0f;
    /// <summary>
    /// Both events pass the side (LEFT or RIGHT) that triggered them.
    /// </summary>
    public delegate void EventHandler(SwipeController.Direction direction);
    /// <summary>
    /// Raised from Update when the ball sits within 0.1 of a band edge, input pushes further out
    /// and the matching SwipeController detector is hit.
    /// </summary>
    public event EventHandler CollisionDetected;
    /// <summary>
    /// Raised from OnTriggerEnter for colliders tagged SwipeLeft or SwipeRight.
    /// </summary>
    public event EventHandler CollisionDetectLeftRight;
    public AudioClip _sfxBallRoll;
    /// <summary>
    /// The lerp factor is _minPosUpdateAmount + _maxPosUpdateAmount * abruptness, so with the
    /// defaults it runs from 0.01 to 0.06.
    /// </summary>
    public float _minPosUpdateAmount = 0.01f;
    public float _maxPosUpdateAmount = 0.05f;
    /// <summary>
    /// The gap between _posX and _inputX at which abruptness saturates at 1.
    /// </summary>
    public float _maxCurrentTargetDiff = 0.4f;
    /// <summary>
    /// Sideways velocity is input * this * forward speed, so lateral speed grows with forward
    /// speed.
    /// </summary>
    public float _sidewardsVelocityMultiplier = 1.5f;
    public float _sidewardsMaxAbsoluteVelocity = 12.0f;
    /// <summary>
    /// Smoothed lateral value, exposed through posX and compared with _inputX to gauge abruptness.
    /// </summary>
    private float _posX;
    private float _posUpdateAmountX;
    private float _movementAbruptnessX;
    /// <summary>
    /// Throttles the roll sound to at most one play per second of physics time.
    /// </summary>
    private float _timeSinceRollAudioStarted;
    private float _debugSpeedForward;
    private float _debugSpeedSidewards;
    private float _debugSpeedSum;
    /// <summary>
    /// Set when the ball is found at rest; OnGUI shows "STUCK!" for 120 calls afterwards.
    /// </summary>
    private bool _debugStuckNasty;
    private int _debugStuckNastyDisplayedFrames;
    private bool _isSwipping;
    /// <summary>
    /// Counts leftward static pushes. After 50 pushes, one step skips the push and resets the count
    /// to 0.
    /// </summary>
    private int numTriesToUnstuck = 0;
	/// <summary>
	/// Local copy of Player.direction that FixedUpdate branches on; SetState and the turn triggers
	/// refresh it.
	/// </summary>
	private Player.MOVE_DIRECTION Mdirection;
    private Player _player;

    // Water Effects
    public GameObject[] waterEffects;

    void Awake()
    {
        base.Awake();
        // If no instance is returned, the code falls back to the object named "Player".
        // onPlayerExists replaces _player whenever it is invoked.
        _player = InstantiatorManager.GetInstanceOfType(Player.id, false, onPlayerExists) as Player;
        if (_player == null)
            _player = GameObject.Find("Player").GetComponent("Player") as Player;
    }

    void onPlayerExists(Component player)
    {
        _player = player as Player;
    }

    void Start()
    {
        Util.Assert(_sfxBallRoll != null, "_sfxBallRoll != null");
    }

    void OnDisable()
    {
        // Clears linear and angular velocity so the ball starts at rest the next time it is
        // enabled.
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        hideWaterEffects();
    }

    public void setPathPos(Vector3 pos)
    {
        pathPos = pos;
    }

    public override void SetState(Vector3 position, float currentVelocity)
    {
        base.SetState(position, currentVelocity);

        // Computed before the velocities below, which use _currentVelocityWithModifier.
        CalcVelocityWithModifier();
		
			// Clamps the position into the band. With pathPos.x = 2 and width 3, x is kept in
			// [0.5, 3.5], so x = 4 becomes 3.5. RIGHT clamps z instead, and LEFT is not clamped.
			if(Player.direction == Player.MOVE_DIRECTION.FORWARD )
			{
				if (position.x <= pathPos.x - 0.5f * _movementWidth)
				{
					position.x = pathPos.x - 0.5f * _movementWidth;
				}

				if (position.x >= pathPos.x + 0.5f * _movementWidth)
				{
					position.x = pathPos.x + 0.5f * _movementWidth;
				}
			}
			else if (Player.direction == Player.MOVE_DIRECTION.RIGHT)
			{
				if (position.z <= pathPos.z - 0.5f * _movementWidth)
				{
					position.z = pathPos.z - 0.5f * _movementWidth;
				}
				
				if (position.z >= pathPos.z + 0.5f *  _movementWidth)
				{
					position.z = pathPos.z + 0.5f * _movementWidth;
				}
			}
			
		 Mdirection = Player.direction;

        this.transform.localPosition = position;

        // Reset velocity and angular velocity in case we just were in plane mode

        GetComponent<Rigidbody>().velocity = new Vector3(0, 0, _currentVelocityWithModifier);
        // The velocity is set along z whatever the direction; the spin about x scales at 1000
        // times the speed.
        GetComponent<Rigidbody>().angularVelocity = new Vector3(1000 * _currentVelocityWithModifier, 0, 0);
    }

    IEnumerator WaitAndBackToBallAgain(float time)
    {
        yield return new WaitForSeconds(time);
        // Requires the parent to carry a Player component.
        transform.parent.GetComponent<Player>().SwitchMode(Player.PlayerMode.PLAYER_MODE_BALL);
    }

    void FixedUpdate()
    {
        // Input is queried before abruptness and velocity are derived from _inputX. Time.deltaTime
        // inside FixedUpdate is the fixed step.
        QueryInput();

        // Calculate the desired position

        Iterate(Time.deltaTime);

        // Finetune the position that will eventually be applied

        _movementAbruptnessX = Mathf.Min( Mathf.Abs( _posX - _inputX ) / _maxCurrentTargetDiff, 1.0f );

        _timeSinceRollAudioStarted += Time.deltaTime;
        if (_movementAbruptnessX > 0.7f && _timeSinceRollAudioStarted > 1)
        {
            SoundManager.Instance.PlaySound(_sfxBallRoll);
            _timeSinceRollAudioStarted = 0;
        }

        _posUpdateAmountX = _minPosUpdateAmount + _maxPosUpdateAmount * _movementAbruptnessX;

        _posX = Mathf.Lerp( _posX, _inputX, _posUpdateAmountX );
        Vector3 localPositionBall = this.transform.localPosition;

        Vector3 velocity = GetComponent<Rigidbody>().velocity;
		
		// Example for FORWARD with input 0.5, multiplier 1.5 and speed 10: vx = 7.5 and vz = 10.
		// RIGHT moves along +x with the input negated on z. LEFT keeps the rigidbody's current
		// velocity.
		if(Mdirection == Player.MOVE_DIRECTION.FORWARD)
		{
        velocity.x = _inputX * _sidewardsVelocityMultiplier * _currentVelocityWithModifier;
        velocity.z = _currentVelocityWithModifier;
		}
		if(Mdirection == Player.MOVE_DIRECTION.RIGHT)
		{
			velocity.z = -_inputX * _sidewardsVelocityMultiplier * _currentVelocityWithModifier;
		 	velocity.x = _currentVelocityWithModifier;
		}
		
		
        // Picks the push side by comparing the ball's local x with the collision object's world x.
        // It requires _lastCollisionObject and its parent to be non-null.
        if (_isStuck)
        {
            Util.Assert(_lastCollisionObject != null, "_lastCollisionObject != null");
            if (localPositionBall.x < _lastCollisionObject.transform.position.x)
            {
                if (_lastCollisionObject.transform.parent.tag == "Vehicle")
                {
                    velocity.x -= UNSTUCK_FORCE_VEHICLES;// ("player pushed left");
                }
                else
                {
                    if (numTriesToUnstuck<50)
                    {
                        velocity.x -= UNSTUCK_FORCE_STATIC;// ("player pushed left");
                        numTriesToUnstuck += 1;
                    }

                    else if (numTriesToUnstuck >= 50 )
                    {
                        numTriesToUnstuck = 0;
                    }
                    

                   
                    
                }
            }
            else
            {
                if (_lastCollisionObject.transform.parent.tag == "Vehicle")
                {
                    velocity.x += UNSTUCK_FORCE_VEHICLES; ;// ("player pushed right");
                }
                else
                {
                    velocity.x += UNSTUCK_FORCE_STATIC;// ("player pushed right");
                }
            }
        }

        // respect clamps
        if (velocity.x > _sidewardsMaxAbsoluteVelocity)
        {
            velocity.x = _sidewardsMaxAbsoluteVelocity;
        }
        else if (velocity.x < -1.0f * _sidewardsMaxAbsoluteVelocity)
        {
            velocity.x = -1.0f * _sidewardsMaxAbsoluteVelocity;
        }

        // Within 0.05 of an edge, any outward velocity component is zeroed; past the edge, the
        // position is snapped back onto it. For pathPos.x = 0 and width 3, the guard starts at
        // -1.45 and the snap happens below -1.5.
        if (localPositionBall.x < pathPos.x -0.5f * _movementWidth + 0.05f && Mdirection == Player.MOVE_DIRECTION.FORWARD)
        {
            if (velocity.x < 0)
            {
                velocity.x = 0;
            }
			if (localPositionBall.x < pathPos.x - 0.5f * _movementWidth)
            {
                transform.localPosition = new Vector3(pathPos.x - 0.5f * _movementWidth, localPositionBall.y , localPositionBall.z);
            }
        }
        else if (localPositionBall.x > _pathPos.x + 0.5f * _movementWidth - 0.05f && Mdirection == Player.MOVE_DIRECTION.FORWARD)
        {
            if (velocity.x > 0)
            {
                velocity.x = 0;
            }
            if (localPositionBall.x > pathPos.x + 0.5f * _movementWidth)
            {
                transform.localPosition = new Vector3(pathPos.x + 0.5f * _movementWidth, localPositionBall.y, localPositionBall.z);
            }
        }
		else if(localPositionBall.z < pathPos.z -0.5f *_movementWidth + 0.05f && Mdirection == Player.MOVE_DIRECTION.RIGHT)
		{
			if(velocity.z < 0)
			{
				velocity.z = 0;
			}
			if(localPositionBall.z < pathPos.z - 0.5f * _movementWidth)
			{
				transform.localPosition = new Vector3(localPositionBall.x, localPositionBall.y , pathPos.z - 0.5f * _movementWidth);
			}
		}
		else if(localPositionBall.z > _pathPos.z + 0.5f *_movementWidth - 0.05f && Mdirection == Player.MOVE_DIRECTION.RIGHT)
		{
			if(velocity.z > 0)
			{
				velocity.z =0;
			}
			if(localPositionBall.z >pathPos.z + 0.5f * _movementWidth)
			{
				transform.localPosition = new Vector3(localPositionBall.x, localPositionBall.y , pathPos.z + 0.5f *_movementWidth);
			}
		}


        // iron fists of doom: separate watch to make the ball really stop
        if (this.GetComponent<Rigidbody>().velocity.magnitude < 0.001f)
        {
            transform.localPosition = new Vector3(0.0f + FlightTrigger.collisionZoneOffset.x, 0.0f + FlightTrigger.collisionZoneOffset.y, this.transform.localPosition.z);
            _debugStuckNasty = true;
            _debugStuckNastyDisplayedFrames = 0;
        }

        GetComponent<Rigidbody>().velocity = velocity;

        _debugSpeedForward = velocity.z;
        _debugSpeedSidewards = Mathf.Abs(velocity.x);
        _debugSpeedSum = Mathf.Sqrt(velocity.x * velocity.x + velocity.z * velocity.z);
		
		//Follow my ball
		if(Mdirection == Player.MOVE_DIRECTION.LEFT)
		{
			_pathPos = new Vector3(localPositionBall.x , _pathPos.y , _pathPos.z);
		}
		else if(Mdirection == Player.MOVE_DIRECTION.FORWARD)
		{
			_pathPos = new Vector3(_pathPos.x ,_pathPos.y , localPositionBall.z);
		}
		else if(Mdirection == Player.MOVE_DIRECTION.RIGHT)
		{
			_pathPos = new Vector3(localPositionBall.x , _pathPos.y , _pathPos.z);
		}
		

		Vector3 pos = transform.position;
		// A second, wider clamp: world x stays within a full _movementWidth of
		// FlightTrigger.lastPos.x on each side.
		pos.x = Mathf.Clamp(pos.x, FlightTrigger.lastPos.x - _movementWidth , FlightTrigger.lastPos.x + _movementWidth);
		this.transform.position = new Vector3(pos.x, this.transform.position.y, this.transform.position.z);

    }

    void Update()
    {
        // prevent NPE that occurred in level 3A

        if (transform.parent == null)
        {
            // Guards against missing parents so that SwipeController lookups below cannot fail.
            return;
        }
        if (transform.parent.GetComponent<SwipeController>() == null)
        {
            return;
        }

        // prevent navigation in the wrong direction

        Vector3 localPositionBall = transform.localPosition;
        // Uses a 0.1 margin, wider than the 0.05 used in FixedUpdate. Swipe state stays true only
        // while the ball presses into an edge and is reset to false on every other frame.
        if (localPositionBall.x < pathPos.x - 0.5f * _movementWidth + 0.1f && _inputX < 0 && SwipeController.leftDetectorHit)
        {
            CollisionDetected(SwipeController.Direction.LEFT);
            SetSwipeState(true);
        }
        else if (localPositionBall.x > _pathPos.x + 0.5f * _movementWidth - 0.1f && _inputX > 0 && SwipeController.rightDetectorHit)
        {
            CollisionDetected(SwipeController.Direction.RIGHT);
            SetSwipeState(true);
        }
        else
        {
            SetSwipeState(false);
        }
    }

    void OnGUI()
    {
        if (_showInfo)
        {
            VisualDebug.RenderBar(100f, 100f, 200f, 30f, 0.0f, 10f, _currentVelocityWithModifier, "speed");

            VisualDebug.RenderBar(100f, 150f, 200f, 30f, 0.0f, 25f, _debugSpeedForward, "vel forward");
            VisualDebug.RenderBar(100f, 190f, 200f, 30f, 0.0f, 25f, _debugSpeedSidewards, "vel sidewards");
            VisualDebug.RenderBar(100f, 230f, 200f, 30f, 0.0f, 25f, _debugSpeedSum, "vel sum");

            if (_debugStuckNasty)
            {
                _debugStuckNastyDisplayedFrames++;

                // Counts OnGUI calls, not frames, so the label's duration depends on how many GUI
                // events occur.
                if (_debugStuckNastyDisplayedFrames > 120)
                {
                    _debugStuckNasty = false;
                }

                SimpleUI.DrawText(400f, 300f, "STUCK!", Color.red, TextAnchor.UpperLeft);
            }
        }
    }

    public float posX { get { return _posX; } }
    public bool isSwipping { get { return _isSwipping; } }
    public void SetSwipeState(bool value) { _isSwipping = value; }
    public IEnumerator ApplyManualSwipe(SwipeController.Direction direction)
    {
        // Raises the controller's lerpSpeed to 100, detaches the ball for one frame, then
        // re-parents it and restores the previous speed. It needs a SwipeController on the parent.
        var swipeController = transform.parent.GetComponent<SwipeController>();
        var lastSpeed = swipeController.lerpSpeed;
        swipeController.lerpSpeed = 100;
        transform.parent = null;
        yield return null;
        transform.parent = swipeController.transform;
        swipeController.lerpSpeed = lastSpeed;
        SetSwipeState(false);
    }
    public IEnumerator ApplyAutoSwipe(SwipeController.Direction direction)
    {
        // Marks a swipe for one second of scaled time.
        SetSwipeState(true);
        yield return new WaitForSeconds(1.0f);
        SetSwipeState(false);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "SwipeLeft")
        {
            CollisionDetectLeftRight(SwipeController.Direction.LEFT);
        }
        else if (collider.tag == "SwipeRight")
        {
            CollisionDetectLeftRight(SwipeController.Direction.RIGHT);
		}
			
		else if(collider.tag == "rightturn")
		{
			// Turn markers set the static Player.direction that the shared movement logic reads.
			// rightturn stores the marker's z in _savePathPos and sets the plane angle to 90;
			// movestraight stores x and sets angle 0; leftturn only changes direction.
			Player.direction = Player.MOVE_DIRECTION.RIGHT;
			Mdirection = Player.direction;
			BaseController._savePathPos.z = collider.transform.position.z;
			_player._planeController._angle = 90;
		}
						
		else if(collider.tag == "leftturn")
		{
			Player.direction = Player.MOVE_DIRECTION.LEFT;
			Mdirection = Player.direction;
		}
		else if(collider.tag == "movestraight")
		{
			Player.direction = Player.MOVE_DIRECTION.FORWARD;
			Mdirection = Player.direction;
			BaseController._savePathPos.x = collider.transform.position.x;
			_player._planeController._angle = 0;
		}
				

        // Evaluated separately from the tag chain above, so any other trigger, including turn and
        // swipe markers, hides the water effects. Assigning constraints replaces all earlier ones
        // with a freeze of X rotation only.
        if (collider.tag == "rotationColliderLow")
        {
			transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX ;
            showWaterEffects();
        }
        else
        {
            hideWaterEffects();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "rotationColliderLow")
        {
            hideWaterEffects();
        }
    }

    public void showWaterEffects()
    {
        // Needs waterEffects to be assigned with non-null entries.
        for (int i = 0; i < waterEffects.Length; ++i)
            waterEffects[i].SetActive(true);
    }

    public void hideWaterEffects()
    {
        for (int i = 0; i < waterEffects.Length; ++i)
            waterEffects[i].SetActive(false);
    }
}
