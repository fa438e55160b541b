/*
 * Moves a controller along a straight track whose axis follows Player.direction: forward advances
 * _pathPos.z, left lowers _pathPos.x and right raises it. Subclasses call QueryInput to fill
 * _inputX and _inputY from tilt or keyboard, then Iterate each step. Iterate first checks whether
 * the body is stuck on the last reported collision object, then advances any SpeedModifier, and
 * then moves _pathPos by the scaled velocity. SetState and Reset restart _transitionAmount, which
 * climbs from 0 to 1 over _timeForTransition seconds. Awake needs a Rigidbody and _tiltControls.
 */
using UnityEngine;


public class BaseController : ExtendedMonoBehaviour
{
    public bool		_showInfo;
	public TiltControls _tiltControls;

    // movement width and height are the ranges the player can move in
    public float _movementWidth = 9.0f;
    public float _movementHeight = 4.0f;
    /// <summary>
    /// Velocity that Reset passes to SetState, so every reset starts at this speed.
    /// </summary>
    public float _baseVelocity = 4.0f;
    public float _accelerationSpeedIncrease = 10.0f;
    public float _accelerationSpeedDecrease = 2.0f;
    /// <summary>
    /// Seconds for _transitionAmount to reach 1; with 3.0, 1.5 seconds after SetState gives 0.5.
    /// </summary>
    public float _timeForTransition = 3.0f;

    /// <summary>
    /// Only the component on the current track axis is written by SetState and Iterate; the other
    /// components keep their last values.
    /// </summary>
    protected Vector3 _pathPos = new Vector3();
    public Vector3 _initialPathPos = new Vector3();
	public static Vector3 _savePathPos = new Vector3();

    protected float _inputX;
    protected float _inputY;
    protected float _currentVelocity;
    protected float _currentVelocityWithModifier;

    /// <summary>
    /// Transform position saved at the end of each CheckIfStuck, so the next call can measure
    /// progress.
    /// </summary>
    protected Vector3 _lastPosition = new Vector3();
    protected SpeedModifier _speedModifier;

    protected float _timeSinceTransitionStart;
    protected float _transitionAmount;

    protected bool _isStuck;
    protected CollidableObject _lastCollisionObject;
    protected bool wardashActive = false;
    public Vector3 pathPos
    {
        get { return _pathPos; }
        set { _pathPos = value; }
    }

    public float currentVelocity
    {
        get { return _currentVelocity; }
    }

    public float currentVelocityWithMultiplier
    {
        get { return _currentVelocityWithModifier; }
    }

    public float transitionAmount
    {
        get { return _transitionAmount; }
    }
	
	public void Awake()
	{
		Util.Assert(GetComponent<Rigidbody>() != null, "rigidbody != null");
		Util.Assert(_tiltControls != null, "_tiltControls != null");
		
        // Stores the spawn position so that Reset returns here.
        _initialPathPos = transform.position;
        Reset();
	}
	
    public virtual void Reset()
    {
    	_pathPos = _initialPathPos;
		
        SetState(_initialPathPos, _baseVelocity);
        _timeSinceTransitionStart = 0.0f;
    }
	
    /// <summary>
    /// Copies only the position component on the current axis, so a call made while moving forward
    /// leaves _pathPos.x unchanged.
    /// </summary>
    public virtual void SetState(Vector3 position, float currentVelocity)
    {
		if (Player.direction == Player.MOVE_DIRECTION.FORWARD)
		{
			_pathPos.z = position.z;
		}
		if (Player.direction == Player.MOVE_DIRECTION.LEFT)
		{
			_pathPos.x = position.x;
		}
		if (Player.direction == Player.MOVE_DIRECTION.RIGHT)
		{
			_pathPos.x = position.x;
		}
		
        _currentVelocity = currentVelocity;
        _timeSinceTransitionStart = 0.0f;
    }

    public virtual void SetSpeedModifier(SpeedModifier speedModifier)
    {
        _speedModifier = speedModifier;
    }

	/// <summary>
	/// A tilt reading replaces the stored input only if it differs by more than 0.1, which filters
	/// jitter: with 0.3 stored, a reading of 0.35 is ignored and 0.45 is taken. The keyboard is
	/// read only when both inputs are exactly 0, and an axis above 0.5 sets the input. On the next
	/// call the tilt check runs first, so a tilt reading of 0 replaces a keyboard value of 1.
	/// </summary>
	protected void QueryInput()
	{
		float threshold = 0.1f;
		if(Mathf.Abs(_inputX - _tiltControls.getAmountX()) > threshold)
		{
			_inputX = _tiltControls.getAmountX();
		}
		
		if(Mathf.Abs(_inputY - _tiltControls.getAmountY()) > threshold)
		{
			_inputY = _tiltControls.getAmountY();
		}
		
        if (_inputX == 0 && _inputY == 0)
        {
            float keyX = Input.GetAxisRaw("Horizontal");
            float keyY = Input.GetAxisRaw("Vertical");
			
            if (Mathf.Abs(keyX) > 0.5f)
            {
                _inputX = 1.0f * keyX;
            }

            if (Mathf.Abs(keyY) > 0.5f)
            {
                _inputY = 1.0f * keyY;
            }
        }
		
		// Holding R puts the body back at the path's x and y, with z fixed at 5.
		if(Input.GetKey(KeyCode.R))
		{
		    transform.position = new Vector3(_pathPos.x, _pathPos.y, 5.0f);
		}
	}

    /// <summary>
    /// Without a modifier the scaled velocity equals the raw one.
    /// </summary>
    protected void CalcVelocityWithModifier()
    {
        if (_speedModifier != null)
            _currentVelocityWithModifier = _currentVelocity * _speedModifier.currAmount;
        else
            _currentVelocityWithModifier = _currentVelocity;
    }

    public virtual void ReportCollision(CollidableObject obj)
    {
        Util.Assert(obj != null, "obj != null");

        _lastCollisionObject = obj;
    }

    /// <summary>
    /// Progress is measured along the current track axis; on a left track, a move toward smaller x
    /// counts as positive.
    /// </summary>
    void CheckIfStuck(float delta)
    {
        float velocity = 1.0f;

        // With a fixed velocity of 1, moving less than 1 unit per second counts as no progress: at
        // delta 0.02 the range is 0.02, so a 0.01 move while a collision object is recorded sets
        // _isStuck.
        float range = velocity * delta;

        // how far the body moved along the way the track runs
        float progress = transform.position.z - _lastPosition.z;
        if (Player.direction == Player.MOVE_DIRECTION.RIGHT)
            progress = transform.position.x - _lastPosition.x;
        else if (Player.direction == Player.MOVE_DIRECTION.LEFT)
            progress = _lastPosition.x - transform.position.x;

        if(_lastCollisionObject != null && progress <= range)
        {
            if(!_isStuck)
            {
                _isStuck = true;

                Util.Assert(_lastCollisionObject != null, "_lastCollisionObject != null");
            }
        }
        else
        {
            // _lastCollisionObject is cleared only when leaving the stuck state; if the body never
            // got stuck, the object stays recorded.
            if(_isStuck)
            {
                _isStuck = false;
                
                _lastCollisionObject = null;
            }
        }

        _lastPosition = transform.position;
    }

    protected void Iterate(float delta)
    {
        CheckIfStuck(delta);

        // The modifier is advanced before CalcVelocityWithModifier, so this step uses the updated
        // currAmount.
        if (_speedModifier != null)
        {
            _speedModifier.Update(delta);
        }

        CalcVelocityWithModifier();
		if (Player.direction == Player.MOVE_DIRECTION.FORWARD)
			_pathPos.z += _currentVelocityWithModifier * delta;
		else if (Player.direction == Player.MOVE_DIRECTION.LEFT)
			_pathPos.x -= _currentVelocityWithModifier * delta;
		else if (Player.direction == Player.MOVE_DIRECTION.RIGHT)
			_pathPos.x += _currentVelocityWithModifier * delta;
		
        _timeSinceTransitionStart += delta;
        _transitionAmount = Mathf.Clamp01(_timeSinceTransitionStart / _timeForTransition);
    }
}
