/*
 * Turns the device accelerometer into two clamped tilt angles and matching -1..1 amounts for other
 * scripts to read. Each FixedUpdate, ReadInputs negates and normalizes the acceleration, then
 * slerps the smoothed vector toward it by the shared static sensitivityController. It rotates the
 * result so the calibration vector lands on +Z, and takes Euler angles of the rotation from +Z to
 * that calibrated vector. Those angles are inverted if requested, clamped to ±max, optionally
 * reshaped by an exponent and divided by max. Start must run first to load the saved sensitivity
 * and build the calibration vector; the getters return the values from the latest fixed step.
 */
using UnityEngine;

public class TiltControls : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance and sensitivityPanel share one value. It is the Slerp fraction
    /// applied per fixed step: 1 jumps straight to each new reading and values near 0 barely move.
    /// Start overwrites this initializer with the saved preference.
    /// </summary>
    public static float sensitivityController = 0.5f;

    public float _calibrationAngleY;
    public bool _invertX;
    public bool _invertY;

    public bool _showInfo;

    Vector3 _accelerationRaw;
    Vector3 _accelerationSmoothed;
    Vector3 _accelerationCalibrated;
    Vector3 _calibrationVector;

    float _rawAngleX;
    float _rawAngleY;
    float _angleX;
    float _angleY;

    float _amountX;
    float _amountY;

    public float _smoothing = 0.90f;
    public float _inputAmountExp = 1f;
    public float _maxAngleX = 20f;
    public float _maxAngleY = 20f;

    public bool _fixedCalibrationAngle = true;

    Vector3 _myEulers;

	// Use this for initialization
	void Start ()
    {
		// Falls back to 0.25 when no "sensitivity" key has been saved.
		sensitivityController = PlayerPrefs.GetFloat("sensitivity",0.25f);
		
        // -1 is SleepTimeout.NeverSleep, so the screen stays on while the player steers only by
        // tilting.
        Screen.sleepTimeout = -1;
        // Unit vector in the Y-Z plane at _calibrationAngleY degrees from +Z (degrees to radians
        // via /180*PI). For example, 30 gives (0, 0.5, 0.866). ReadInputs rotates this direction
        // onto +Z, so holding the device at that angle reads as level.
        _calibrationVector = new Vector3(0f, Mathf.Sin(_calibrationAngleY/180f*Mathf.PI), Mathf.Cos(_calibrationAngleY/180f*Mathf.PI));
    }
    public void Calibrate()
    {
        // With the default _fixedCalibrationAngle of true this does nothing; otherwise the current
        // smoothed direction becomes the new neutral pose.
        if(!_fixedCalibrationAngle)
        _calibrationVector = _accelerationSmoothed;
    }

    /// <summary>
    /// When _showInfo is set, draws one bar per stage of the ReadInputs pipeline, from raw
    /// acceleration to the final clamped angles.
    /// </summary>
    void OnGUI()
    {
        if (_showInfo)
        {
            VisualDebug.RenderPosNegBar(400, 10, 200, 20, -1, 1, _accelerationRaw.x, "Tilt: acc.raw.x");
            VisualDebug.RenderPosNegBar(400, 35, 200, 20, -1, 1, _accelerationRaw.y, "Tilt: acc.raw.y");
            VisualDebug.RenderPosNegBar(400, 60, 200, 20, -1, 1, _accelerationRaw.z, "Tilt: acc.raw.z");

            VisualDebug.RenderPosNegBar(400, 100, 200, 20, -1, 1, _accelerationSmoothed.x, "Tilt: acc.smooth.x");
            VisualDebug.RenderPosNegBar(400, 125, 200, 20, -1, 1, _accelerationSmoothed.y, "Tilt: acc.smooth.y");
            VisualDebug.RenderPosNegBar(400, 150, 200, 20, -1, 1, _accelerationSmoothed.z, "Tilt: acc.smooth.z");

            VisualDebug.RenderPosNegBar(400, 190, 200, 20, -1, 1, _accelerationCalibrated.x, "Tilt: acc.calibrated.x");
            VisualDebug.RenderPosNegBar(400, 215, 200, 20, -1, 1, _accelerationCalibrated.y, "Tilt: acc.calibrated.y");
            VisualDebug.RenderPosNegBar(400, 240, 200, 20, -1, 1, _accelerationCalibrated.z, "Tilt: acc.calibrated.z");


            VisualDebug.RenderPosNegBar(400, 280, 200, 20, -90, 90, _myEulers.x, "Tilt: _myEulers.vec.x");
            VisualDebug.RenderPosNegBar(400, 305, 200, 20, -90, 90, _myEulers.y, "Tilt: _myEulers.vec.y");
            VisualDebug.RenderPosNegBar(400, 330, 200, 20, -90, 90, _myEulers.z, "Tilt: _myEulers.vec.z");


            VisualDebug.RenderPosNegBar(400, 370, 200, 20, -90, 90, _rawAngleX, "Tilt: rawAngleX");
            VisualDebug.RenderPosNegBar(400, 395, 200, 20, -90, 90, _rawAngleY, "Tilt: rawAngleY");
            VisualDebug.RenderPosNegBar(400, 420, 200, 20, -90, 90, _calibrationAngleY, "Tilt: calibrationAngleY");

            VisualDebug.RenderPosNegBar(400, 460, 200, 20, -1 * _maxAngleX, _maxAngleX, _angleX, "Tilt: angleX");
            VisualDebug.RenderPosNegBar(400, 485, 200, 20, -1 * _maxAngleY, _maxAngleY, _angleY, "Tilt: angleY");
           
        }
    }

    /// <summary>
    /// In the editor, draws the smoothed (yellow) and calibrated (green) directions, scaled by 5,
    /// from the object while it is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (!_showInfo)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.2f);

        Gizmos.color = Color.yellow;
        Vector3 v1 = transform.position;
        Vector3 v2 = v1 + _accelerationSmoothed * 5;
        Gizmos.DrawLine(v1, v2);

        Gizmos.color = Color.green;
        v1 = transform.position;
        v2 = v1 + _accelerationCalibrated * 5;
        Gizmos.DrawLine(v1, v2);
    }

    void ReadInputs()
    {
        _accelerationRaw.x = -1f*Input.acceleration.x;
        _accelerationRaw.y = -1f*Input.acceleration.y;
        _accelerationRaw.z = -1f*Input.acceleration.z;

        // Normalizing makes Slerp interpolate directions on the unit sphere; a near-zero reading
        // becomes the zero vector.
        _accelerationRaw.Normalize();
        // For example, at 0.25 the smoothed vector covers a quarter of the remaining angle to the
        // new reading each fixed step. It starts as zero, so the first steps are still settling.
        _accelerationSmoothed = Vector3.Slerp(_accelerationSmoothed, _accelerationRaw, sensitivityController);

        Quaternion _q;
        _q = new Quaternion();
        // Rotation that takes the calibration direction to +Z; applying it expresses the reading
        // relative to the neutral pose.
        _q.SetFromToRotation(_calibrationVector, new Vector3(0, 0, 1));
        _accelerationCalibrated = _q * _accelerationSmoothed;

        Quaternion _q2;
        _q2 = new Quaternion();
        _q2.SetFromToRotation(new Vector3(0, 0, 1), _accelerationCalibrated);

        // eulerAngles come back in 0..360, so values above 180 are shifted down to keep small
        // tilts near zero, e.g. 350 becomes -10. Note the axis reorder: x comes from euler y, y
        // from euler z, z from euler x.
        _myEulers = new Vector3((_q2.eulerAngles.y > 180) ? _q2.eulerAngles.y - 360 : _q2.eulerAngles.y,
                                (_q2.eulerAngles.z > 180) ? _q2.eulerAngles.z - 360 : _q2.eulerAngles.z,
                                (_q2.eulerAngles.x > 180) ? _q2.eulerAngles.x - 360 : _q2.eulerAngles.x);


        _rawAngleX = _myEulers.x;
        _rawAngleY = -1f * _myEulers.z;

        if (_invertX)
            _rawAngleX *= -1f;
        if (_invertY)
            _rawAngleY *= -1f;

        _angleX = _rawAngleX;
        _angleY = _rawAngleY;

        // Clamping to ±max also keeps |angle|/max at or below 1 for the Pow curve below.
        if (_angleY > _maxAngleY)
            _angleY = _maxAngleY;
        if (_angleY < -1 * _maxAngleY)
            _angleY = -1 * _maxAngleY;
        if (_angleX > _maxAngleX)
            _angleX = _maxAngleX;
        if (_angleX < -1 * _maxAngleX)
            _angleX = -1 * _maxAngleX;

        // Reshapes the magnitude and restores the sign. With exponent 2 and max 20, an angle of 10
        // becomes (10/20)^2*20 = 5, while ±20 stays ±20.
        if (_inputAmountExp != 1f)
        {
            if (_angleX > 0)
                _angleX = Mathf.Pow(Mathf.Abs(_angleX) / _maxAngleX, _inputAmountExp) * _maxAngleX;
            else
                _angleX = -1f * Mathf.Pow(Mathf.Abs(_angleX) / _maxAngleX, _inputAmountExp) * _maxAngleX;

            if (_angleY > 0)
                _angleY = Mathf.Pow(Mathf.Abs(_angleY) / _maxAngleY, _inputAmountExp) * _maxAngleY;
            else
                _angleY = -1f * Mathf.Pow(Mathf.Abs(_angleY) / _maxAngleY, _inputAmountExp) * _maxAngleY;
        }

        // Because of the clamp, the amounts stay within -1..1.
        _amountX = _angleX / _maxAngleX;
        _amountY = _angleY / _maxAngleY;
    }
	/// <summary>
	/// Sampling here ties the smoothing rate to the physics step rather than the frame rate.
	/// </summary>
	void FixedUpdate ()
    {
        ReadInputs();
	}

    public float getAngleX()
    {
        return _angleX;
    }
    public float getAngleY()
    {
        return _angleY;
    }
    public float getAmountX()
    {
        return _amountX;
    }
    public float getAmountY()
    {
        return _amountY;
    }
    /// <summary>
    /// The new range applies to clamping and normalization from the next fixed step.
    /// </summary>
    public void setMaxAngleY(float value) { _maxAngleY = value; }
}
