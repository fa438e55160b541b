/*
 * Turns the accelerometer into clamped tilt angles and -1..1 amounts using arcsines of the
 * smoothed acceleration rather than rotations. Each FixedUpdate, ReadInputs smooths
 * Input.acceleration, caps its length below 1, and converts y and x to degrees. It then applies
 * inversion, subtracts the stored calibration from Y only, clamps, optionally reshapes by an
 * exponent and divides by max. Calibrate captures the current Y angle as the new zero, and the
 * getters expose the latest step.
 */
using UnityEngine;

public class TiltControlsBackup : MonoBehaviour
{
    public float _calibrationAngleY;
    public bool _invertX;
    public bool _invertY;

    public bool _showInfo;

    Vector3 _accelerationRaw;
    Vector3 _accelerationSmoothed;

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

    // Use this for initialization
    void Start ()
    {
    
    }

    public void Calibrate()
    {
        // Later readings at this same Y angle give an _angleY of 0; X has no calibration.
        _calibrationAngleY = _rawAngleY;
    }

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

            VisualDebug.RenderPosNegBar(400, 190, 200, 20, -90, 90, _rawAngleX, "Tilt: rawAngleX");
            VisualDebug.RenderPosNegBar(400, 215, 200, 20, -90, 90, _rawAngleY, "Tilt: rawAngleY");
            VisualDebug.RenderPosNegBar(400, 240, 200, 20, -90, 90, _calibrationAngleY, "Tilt: calibrationAngleY");

            VisualDebug.RenderPosNegBar(400, 280, 200, 20, -1 * _maxAngleX, _maxAngleX, _angleX, "Tilt: angleX");
            VisualDebug.RenderPosNegBar(400, 305, 200, 20, -1 * _maxAngleY, _maxAngleY, _angleY, "Tilt: angleY");
        }
    }

    void ReadInputs()
    {
        _accelerationRaw = Input.acceleration;
        // The fraction is 1 - _smoothing, so the default 0.90 moves 10% toward each new reading
        // per fixed step.
        _accelerationSmoothed = Vector3.Slerp(_accelerationSmoothed, _accelerationRaw, 1f - _smoothing);
        // Capping the length at 0.999 keeps every component inside ±1, where Asin is defined.
        _accelerationSmoothed = Vector3.ClampMagnitude(_accelerationSmoothed, 0.999f);

        // For example, a smoothed y of -0.5 gives asin(0.5) = 30 degrees.
        _rawAngleX = Mathf.Asin(-1f * _accelerationSmoothed.y) / Mathf.PI * 180f;
        _rawAngleY = Mathf.Asin(-1f * _accelerationSmoothed.x) / Mathf.PI * 180f;
        if (_invertX)
            _rawAngleX *= -1f;
        if (_invertY)
            _rawAngleY *= -1f;

        _angleX = _rawAngleX;
        // For example, a raw Y of 25 with a calibration of 10 gives 15 before clamping.
        _angleY = _rawAngleY - _calibrationAngleY;

        if (_angleY > _maxAngleY)
            _angleY = _maxAngleY;
        if (_angleY < -1 * _maxAngleY)
            _angleY = -1 * _maxAngleY;
        if (_angleX > _maxAngleX)
            _angleX = _maxAngleX;
        if (_angleX < -1 * _maxAngleX)
            _angleX = -1 * _maxAngleX;

        // Same curve as in TiltControls: with exponent 2 and max 20, an angle of 10 becomes 5.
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

        _amountX = _angleX / _maxAngleX;
        _amountY = _angleY / _maxAngleY;
    }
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
}
