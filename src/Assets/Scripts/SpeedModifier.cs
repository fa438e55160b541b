using UnityEngine;

// An envelope over the player's speed: from 1 to the amount in the attack time,
// held for the sustain time (longer for planes with a bigger power multiplier),
// then back to 1 in the decay time.
public class SpeedModifier
{
    private float _amount = 1.0f;
    private float _attack;
    private float _sustain;
    private float _decay;

    private float _time;
    private float _currAmount = 1.0f;
    private bool _active;

    public void Set(float amount, float attack, float sustain, float decay, float powerMultiplier)
    {
        _amount = amount;
        _attack = attack;
        _sustain = sustain * powerMultiplier;
        _decay = decay;

        _time = 0.0f;
        _active = true;
    }

    public void Update(float delta)
    {
        if (!_active)
        {
            return;
        }

        _time += delta;

        if (_time < _attack)
        {
            _currAmount = Mathf.Lerp(1.0f, _amount, _time / _attack);
        }
        else if (_time < _attack + _sustain)
        {
            _currAmount = _amount;
        }
        else if (_time < _attack + _sustain + _decay)
        {
            _currAmount = Mathf.Lerp(_amount, 1.0f, (_time - _attack - _sustain) / _decay);
        }
        else
        {
            _currAmount = 1.0f;
            _active = false;
        }
    }

    public void Reset()
    {
        _currAmount = 1.0f;
        _active = false;
    }

    public float currAmount
    {
        get { return _currAmount; }
    }

    public bool active
    {
        get { return _active; }
    }
}
