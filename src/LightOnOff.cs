/*
 * Flicker runs on a countdown in Update. When it reaches zero, a fresh interval between min and
 * max seconds is drawn and the Light's enabled flag is inverted.
 */
using UnityEngine;

// toggles the attached light on and off at random intervals
public class LightOnOff : MonoBehaviour
{
    private float timer;
    public float min = 0.1f;
    public float max = 0.7f;

    void Start()
    {
        SetNewTime();
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0.0f)
        {
            SetNewTime();
            if (GetComponent<Light>().enabled)
            {
                TurnLightState(false);
            }
            else
            {
                TurnLightState(true);
            }
        }
    }

    void SetNewTime()
    {
        timer = Random.Range(min, max);
    }

    void TurnLightState(bool state)
    {
        GetComponent<Light>().enabled = state;
    }
}
