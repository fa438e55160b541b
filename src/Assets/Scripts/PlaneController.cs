/*
 * Steers a plane in Unity around a moving path point, using input targets held as normalized
 * offsets inside a box around that point. SetState turns a world position into local offsets in
 * [-1,1], and ApplyPlanePosition turns them back according to the current heading. FixedUpdate
 * eases the offsets toward input, derives roll and pitch, and clamps the world position, while
 * Update turns the yaw toward the heading. Trigger colliders change the heading and re-anchor the
 * path point, raise swipe events or start the sonic boom. Collision, war dash and landing override
 * normal motion for a while.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class PlaneController : BaseController {
	/// <summary>
	/// Set from SectorParameters whenever a "Swipe" trigger is entered, and exposed read-only
	/// through canSwipe.
	/// </summary>
	private bool _canSwipe = true;
	public float _zVelocity = 50f;
	public AudioClip _sfxPlaneSwing;
	public GameObject _magneticGlowMesh;
	public GameObject _SonicBoom;
	/// <summary>
	/// Position inside the movement box: ±1 means half the movement width or height away from the
	/// path point.
	/// </summary>
	public float _localPosX;
	private float _localPosY;
	private float _posUpdateAmountX;
	private float _posUpdateAmountY;
	public float _minPosUpdateAmount = 0.01f;
	public float _maxPosUpdateAmount = 0.05f;
	public float _maxCurrentTargetDiff = 0.4f;
	public float _dipLeftRightAngle = 15f;
	public float _dipUpDownAngle = 10f;
	public float _outsideRollAngle = 40f;
	/// <summary>
	/// Range 0..1: how far the current position is from its target relative to
	/// _maxCurrentTargetDiff, smoothed over frames.
	/// </summary>
	private float _movementAbruptnessX;
	private float _movementAbruptnessY;
	private float _dipAmountX;
	private float _dipAmountY;
	private float _timeSinceSwingAudioStarted;
	private bool _isSwipping;
	private float currRollZ;
	private float currRollX;
	private float currPitch;
	public float _angle;
	private Player.MOVE_DIRECTION Mdirection;
	/// <summary>
	/// Time.time when WarDash started; zero means no dash is running.
	/// </summary>
	private float _timeAtWardash;
    private List<Vector3> nodes;
	private bool updatePosition = true;
    public GameObject _planeObject;
    public GameObject _planeGlowObject;
    public GameObject _crumbledPlaneObject;
    
    public delegate void EventHandler( SwipeController.Direction direction );
    public event EventHandler CollisionDetected;

    /// <summary>
    /// Steering toward input is suspended for 0.6 s after this time.
    /// </summary>
    private float _planeCollisionTime;

	private void Start() {
		Util.Assert( _sfxPlaneSwing != null, "_sfxPlaneSwing != null" );
	}
	
	private void OnDisable() {
		// Zeroing the velocities means a re-enabled plane starts without leftover drift.
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
	}

	public void SetPlanePosition( Vector3 pos ) {
		transform.localPosition = pos;
	}

    public override void SetState(Vector3 position, float currentVelocity)
    {
        base.SetState(position, currentVelocity);

		// Adds 0.2 to the vertical offset before it is normalized.
		float yOffset = 0.2f;

		// Mdirection still holds the previous heading here. X is recomputed only when flying
		// forward, because in turns the lateral offset runs along z. Example: width 4 and an x
		// offset of 1 give 1/2 = 0.5.
		if (Mdirection == Player.MOVE_DIRECTION.FORWARD) {
			_localPosX = Mathf.Clamp ((position.x - _pathPos.x) / (0.5f * _movementWidth), -1f, 1f);
		}
        _localPosY = Mathf.Clamp((position.y - _pathPos.y + yOffset) / (0.5f * _movementHeight) , -1f, 1f);

		Mdirection = Player.direction;
        ApplyPlanePosition();
    }
    
    /// <summary>
    /// Forward keeps z and sets the rigidbody's z velocity to twice the modified velocity. Left
    /// maps the lateral offset onto +z and right onto -z, with x pinned to the path. Neither turn
    /// branch touches velocity.
    /// </summary>
    private void ApplyPlanePosition() {
		if (Mdirection == Player.MOVE_DIRECTION.FORWARD) {
			Vector3 pos = new Vector3 (_pathPos.x + _localPosX * 0.5f * _movementWidth, _pathPos.y + _localPosY * 0.5f * _movementHeight, transform.position.z);
			transform.localPosition = pos;

			GetComponent<Rigidbody> ().velocity = new Vector3(0f, 0f, 2.0f * _currentVelocityWithModifier );
		} else if (Mdirection == Player.MOVE_DIRECTION.LEFT) {
			transform.localPosition = new Vector3 (_pathPos.x, _pathPos.y + _localPosY * 0.5f * _movementHeight, _pathPos.z + _localPosX * 0.5f * _movementWidth);
		} else if (Mdirection == Player.MOVE_DIRECTION.RIGHT) {
			transform.localPosition = new Vector3 (_pathPos.x, _pathPos.y + _localPosY * 0.5f * _movementHeight, _pathPos.z - _localPosX * 0.5f * _movementWidth);
		} 
	}
	/// <summary>
	/// Flips the velocity sign, and PutPlaneNormalstate flips it back 0.5 s later, so 20 becomes
	/// -20 and then 20 again. "left" snaps to the top-left corner (-1,1), "right" to the top-right
	/// corner (1,1), and any other value to FlightTrigger's collision zone offset.
	/// </summary>
	public void planeCollided(string moveTowards)
	{
		_planeCollisionTime = Time.time;
		_zVelocity = -5f;
		_currentVelocityWithModifier *= -1f;
		Invoke("PutPlaneNormalstate", 0.5f);
		if(moveTowards == "left"){
			_localPosY=1f;
			_localPosX=-1f;
		}else if(moveTowards == "right"){
			_localPosY=1f;
			_localPosX=1f;
		}else{
			_localPosY=0f+FlightTrigger.collisionZoneOffset.y;
			_localPosX=0f+FlightTrigger.collisionZoneOffset.x;
		}
	}
	private void PutPlaneNormalstate()
	{
		// _zVelocity is set to 10 here, not back to its starting value.
		_zVelocity=10f;
		_currentVelocityWithModifier *= -1f;
	}
	
	private void FixedUpdate() {
		// Land clears updatePosition, which stops all steering from then on.
		if( updatePosition == false) {
			return;
		}
		QueryInput();
		Iterate(Time.deltaTime);
		if (Input.GetKeyUp (KeyCode.L)) {
			Land();
		}
		// The target is |position - input| / maxDiff, capped at 1. Example: position 0, input 0.2
		// and maxDiff 0.4 give 0.5, which is approached at a rate of deltaTime*10.
		_movementAbruptnessX = Mathf.Lerp( _movementAbruptnessX, Mathf.Min( Mathf.Abs( _localPosX - _inputX ) / _maxCurrentTargetDiff, 1f ), Time.deltaTime * 10f );
		_movementAbruptnessY = Mathf.Lerp( _movementAbruptnessY, Mathf.Min( Mathf.Abs( _localPosY - _inputY ) / _maxCurrentTargetDiff, 1f ), Time.deltaTime * 10f );

		// Larger gaps move faster. Example: 0.01 + 0.05*0.5 = 0.035 as the lerp factor before
		// _transitionAmount.
		_posUpdateAmountX = _minPosUpdateAmount + _maxPosUpdateAmount * _movementAbruptnessX;
		_posUpdateAmountY = _minPosUpdateAmount + _maxPosUpdateAmount * _movementAbruptnessY;
        // Skipping the lerp keeps the snapped collision position in place until the pushback ends.
        if (Time.time - _planeCollisionTime > 0.6f) {
        	_localPosX = Mathf.Lerp(_localPosX, _inputX, _transitionAmount * _posUpdateAmountX);
        	_localPosY = Mathf.Lerp(_localPosY, _inputY, _transitionAmount * _posUpdateAmountY);
        }

		// The dip sign points toward the target, and its size is the abruptness.
		float newDipAmountX = (_inputX > _localPosX) ? _movementAbruptnessX : (-1f * _movementAbruptnessX);
		float newDipAmountY = (_inputY > _localPosY) ? _movementAbruptnessY : (-1f * _movementAbruptnessY);

		_timeSinceSwingAudioStarted += Time.deltaTime;
		// The swing sound is limited to once per second while either axis is above 0.7 abruptness.
		if( _movementAbruptnessX > 0.7f || _movementAbruptnessY > 0.7f ) {
			if( _timeSinceSwingAudioStarted > 1f ) {
                SoundManager.Instance.PlaySound( _sfxPlaneSwing, null, 0f );
				_timeSinceSwingAudioStarted = 0f;
			}
		}
		_dipAmountX = Mathf.Lerp( _dipAmountX, newDipAmountX, 0.2f );
		_dipAmountY = Mathf.Lerp( _dipAmountY, newDipAmountY, 0.2f );

		// A running swipe coroutine owns the roll. Otherwise roll adds a dip bank to a steady bank
		// from position. Example: dip 0.5 and posX 0.5 give 15*0.5 + 40*0.5 = 27.5 degrees.
		if( _isSwipping == false ) {
			currRollZ = (_dipLeftRightAngle * _dipAmountX) + (_outsideRollAngle * _localPosX);
			currPitch = -1f * _dipUpDownAngle * _dipAmountY;
		}
		// Normal placement runs with no dash, or once 1.5 s have passed, and then the timestamp is
		// cleared. During the dash the last path node tracks the steering target, so the tween
		// ends where the player is aiming.
		if (_timeAtWardash+1.5 < Time.time || _timeAtWardash == 0) {
			ApplyPlanePosition();
			_timeAtWardash = 0f;
		}
		else if(_timeAtWardash+2.1 > Time.time){
			Vector3 temp =  nodes[nodes.Count-1];
			temp.x = _pathPos.x + _localPosX* 0.5f * _movementWidth;
			temp.y = _pathPos.y +  _localPosY*0.5f * _movementHeight;
			nodes[nodes.Count-1] = temp;
		}
		
		Vector3 playerPos = transform.position;
		// Keeps x and y within one full width or height of FlightTrigger.lastPos.
		playerPos.x = Mathf.Clamp(playerPos.x, FlightTrigger.lastPos.x - _movementWidth, FlightTrigger.lastPos.x + _movementWidth);
		playerPos.y = Mathf.Clamp(playerPos.y, FlightTrigger.lastPos.y - _movementHeight, FlightTrigger.lastPos.y + _movementHeight);
		transform.position = new Vector3(playerPos.x, playerPos.y, transform.position.z);
	}
	/// <summary>
	/// Trims the path component's node list in place to nodes from the plane's z up to 100 units
	/// ahead, pins node 0 to the current position and the last node to the steering target, then
	/// tweens for 1.5 s. The loop stops at i&gt;0, so node 0 is never removed.
	/// </summary>
	public void WarDash()
	{
		_timeAtWardash = Time.time;
		nodes = transform.GetComponent<iTweenPathVector>().nodes;
		for(int i=nodes.Count-1;i>0;i--)
		{
			Vector3 temp =  nodes[i];
			nodes[0] = transform.position;
			if(temp.z <transform.position.z || temp.z > transform.position.z+100)
			nodes.RemoveAt(i);
		}
		Vector3 temp1 =  nodes[nodes.Count-1];
		temp1.x = _pathPos.x + _localPosX* 0.5f * _movementWidth;
		temp1.y = _pathPos.y +  _localPosY*0.5f * _movementHeight;
		nodes[nodes.Count-1] = temp1;

		iTween.MoveTo(transform.gameObject, iTween.Hash("path", iTweenPathVector.GetPath( "wardashpath" ),"time",1.5,"easetype", iTween.EaseType.linear));
	}
	public void Land()
	{
		// Stops FixedUpdate and Update. The tween glides to height 0.5 along a two-point path 8
		// and 13 units ahead, and the collider is disabled so no further triggers fire.
		updatePosition = false;
		Vector3 temp =new Vector3(transform.position.x, 0.5f, transform.position.z + 8f);
		Vector3[] path = new Vector3[]{temp,temp};
		path[1].z += 5f;
		iTween.MoveTo(transform.gameObject, iTween.Hash("time",2.2f,"path",path,"orienttopath",true,"easetype", iTween.EaseType.easeOutCirc));
		GetComponent<Collider> ().enabled = false;
    }

	/// <summary>
	/// Yaw turns at 500 degrees per second toward -90, 0 or 90. Coming from left (-90), the forward
	/// branch snaps straight to 0. Coming from right (90), it takes about 0.18 s.
	/// </summary>
	private void Update() {
		if( updatePosition == false) {
			return;
		}
		if(Mdirection == Player.MOVE_DIRECTION.LEFT){
			if(_angle > -90)
				_angle -= Time.deltaTime *500;
			if(_angle < -90)
				_angle = -90;
			// Pitch subtracts the vertical swipe's currRollX from the dip pitch.
			transform.eulerAngles = new Vector3(currPitch - currRollX, _angle, currRollZ);
		}
		else if(Mdirection == Player.MOVE_DIRECTION.FORWARD){
			if(_angle > 0)
				_angle -= Time.deltaTime *500;
			if(_angle < 0)
				_angle = 0;
			transform.eulerAngles = new Vector3(currPitch - currRollX, _angle, currRollZ);
		}
		else if(Mdirection == Player.MOVE_DIRECTION.RIGHT){
			if(_angle < 90)
				_angle += Time.deltaTime *500;
			if(_angle > 90)
				_angle = 90;
			transform.eulerAngles = new Vector3(currPitch - currRollX, _angle, currRollZ);
		}
	}
	
	private void OnGUI() {
		// Debug bars for targets, positions, step sizes and dips, shown only when _showInfo is
		// set.
		if( _showInfo ) {			
			VisualDebug.RenderPosNegBar( 20, 10, 300, 20, -1f, 1f, _inputX, "Plane: targetX" );
			VisualDebug.RenderPosNegBar( 20, 40, 300, 20, -1f, 1f, _localPosX, "Plane: posX" );
			VisualDebug.RenderPosNegBar( 20, 80, 300, 20, -1f, 1f, _inputY, "Plane: targetY" );
			VisualDebug.RenderPosNegBar( 20, 110, 300, 20, -1f, 1f, _localPosY, "Plane: posY" );

			VisualDebug.RenderBar( 20, 200, 300, 20, 0f, 1f, _posUpdateAmountX, "posUpdateAmountX" );
			VisualDebug.RenderBar( 20, 230, 300, 20, 0f, 1f, _posUpdateAmountY, "posUpdateAmountY" );

			VisualDebug.RenderBar( 20, 270, 300, 20, 0f, 1f, _movementAbruptnessX, "movementAbruptnessX" );
			VisualDebug.RenderBar( 20, 300, 300, 20, 0f, 1f, _movementAbruptnessY, "movementAbruptnessY" );


			VisualDebug.RenderPosNegBar( 20, 330, 300, 20, -1f, 1f, _dipAmountX, "_dipAmountX" );
			VisualDebug.RenderPosNegBar( 20, 360, 300, 20, -1f, 1f, _dipAmountY, "_dipAmountY" );
			
		}
	}
	
	/// <summary>
	/// Banks to ±60 degrees for 0.25 s, then back to the roll captured at the start for 0.3 s. Any
	/// other direction banks toward 0. The lerp factor grows with elapsed time and is clamped at 1
	/// by Lerp.
	/// </summary>
	public IEnumerator ApplyManualSwipeHorizontal( SwipeController.Direction direction ) {
		float previousRoll = currRollZ;

		_isSwipping = true;
		float startTime = Time.time;

		float timer = 0f;
		float newRoll = 0f;

		if( direction == SwipeController.Direction.LEFT ) {
			newRoll = 60f;
		}else if( direction == SwipeController.Direction.RIGHT ) {
			newRoll = -60f;
		}

		while( timer < 0.25f ) {
			currRollZ = Mathf.Lerp( currRollZ, newRoll, 3f * (Time.time - startTime));
			timer += Time.deltaTime;
			yield return null;
		}
		timer = 0f;
		startTime = Time.time;

		while( timer < 0.3f ) {
			currRollZ = Mathf.Lerp( currRollZ, previousRoll, 2f * ( Time.time - startTime ) );
			timer += Time.deltaTime;
			yield return null;
		}
		_isSwipping = false;
	}
	
	/// <summary>
	/// Same two phases as the horizontal swipe, but on currRollX with ±15 degrees. FixedUpdate
	/// never overwrites this value.
	/// </summary>
	public IEnumerator ApplyManualSwipeVertical( SwipeController.Direction direction ) {
		float previousRoll = currRollX;
		
		_isSwipping = true;
		float startTime = Time.time;
		
		float timer = 0f;
		float newRoll = 0f;
		
		if( direction == SwipeController.Direction.UP ) {
			newRoll = 15f;
		}else if( direction == SwipeController.Direction.DOWN ) {
			newRoll = -15f;
		}
		
		while( timer < 0.25f ) {
			currRollX = Mathf.Lerp( currRollX, newRoll, 3f * (Time.time - startTime));
			timer += Time.deltaTime;
			yield return null;
		}
		timer = 0f;
		startTime = Time.time;
		
		while( timer < 0.3f ) {
			currRollX = Mathf.Lerp( currRollX, previousRoll, 2f * ( Time.time - startTime ) );
			timer += Time.deltaTime;
			yield return null;
		}
		_isSwipping = false;
	}
	
	public void ChangePlayerMode( Player.PlayerMode mode ) {
		// Clearing the flag hands roll control back to FixedUpdate.
		_isSwipping = false;
	}

	private void OnTriggerEnter( Collider collider ) {
		if (collider.tag == "SwipeLeft") {
			CollisionDetected (SwipeController.Direction.LEFT);
		} else if (collider.tag == "SwipeRight") {
			CollisionDetected (SwipeController.Direction.RIGHT);
		} else if (collider.tag == "swipeup") {
			CollisionDetected (SwipeController.Direction.UP);
		} else if (collider.tag == "swipedown") {
			CollisionDetected(SwipeController.Direction.DOWN);
		}
		// Turn triggers set the global and local heading and re-anchor the path point to the
		// trigger: z for turns, x for straight. They also update _savePathPos.
		if ( collider.tag == "Swipe") {
			_canSwipe = collider.GetComponent<SectorParameters>().canSwipe;
			
		}else if(collider.tag == "rightturn") {
			Player.direction = Player.MOVE_DIRECTION.RIGHT;
            Mdirection = Player.direction;
			_savePathPos.z = collider.transform.position.z;
			pathPos = new Vector3(pathPos.x,pathPos.y,collider.transform.position.z);
			
		}else if(collider.tag == "leftturn") {
			Player.direction = Player.MOVE_DIRECTION.LEFT;
            Mdirection = Player.direction;
			_savePathPos.z = collider.transform.position.z;
			pathPos = new Vector3(pathPos.x,pathPos.y,collider.transform.position.z);

		}else if(collider.tag == "movestraight") {
			Player.direction = Player.MOVE_DIRECTION.FORWARD;
            Mdirection = Player.direction;
			_savePathPos.x = collider.transform.position.x;
			pathPos = new Vector3(collider.transform.position.x,pathPos.y,pathPos.z);
		}
		else if(collider.tag == "sonicboom") {
			_SonicBoom.SetActive(true);
			Messenger.Broadcast<string>("SONIC_BOOM_ACTIVATED", "SONIC_BOOM_ACTIVATED");
			// The boom effect stays visible for 2 s, then endSonicBoom hides it.
			StartCoroutine(endSonicBoom());
		}
	}

	public void GetAllPlanemesh()
	{
		int i = 0;
		// The stored index is 1-based, so a stored 2 keeps child 1. Every other child is destroyed
		// in each of the three mesh containers.
		int currentSelectedPlane = DB.getIntForKey("KEY_FOR_INDEX_OF_SELECTED_PLANE") - 1;
		foreach (Transform child in _planeObject.transform) {
			if(i != currentSelectedPlane)
				Destroy(child.gameObject);
			i++;
		}

		i = 0;
		foreach (Transform child in _crumbledPlaneObject.transform) {
			if(i != currentSelectedPlane)
				Destroy(child.gameObject);
			i++;
		}

		i = 0;
		foreach (Transform child in _planeGlowObject.transform) {
			if(i != currentSelectedPlane)
				Destroy(child.gameObject);
			else
				_magneticGlowMesh = child.gameObject;
			i++;
		}
	}

    /// <summary>
    /// Shows the intact plane and hides the crumbled one.
    /// </summary>
    public void ActivePurchsedPlaneMeshAtIndex(int index)
    {
        _planeObject.SetActive(true);
        _crumbledPlaneObject.SetActive(false);
    }

    /// <summary>
    /// Shows the crumbled plane and hides the intact one.
    /// </summary>
    public void ActiveCrumbledPlaneMeshAtIndex(int index)
    {
        _crumbledPlaneObject.SetActive(true);
        _planeObject.SetActive(false);
    }

	IEnumerator endSonicBoom()
	{
		yield return new WaitForSeconds(2f);
		_SonicBoom.SetActive(false);
	}

	public bool isSwipping {
		get {
			return _isSwipping;
		}
	}

    /// <summary>
    /// Lets PlaneHeightModifier read and write the base class movement height.
    /// </summary>
    public float movementHeight {
        get { return _movementHeight; }
        set { _movementHeight = value; }
    }

	public bool canSwipe 
    {
        get { return _canSwipe;}
    }
}
