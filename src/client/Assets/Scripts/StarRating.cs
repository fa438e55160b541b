/*
 * Shows a rating with a star array set by SetStars, which must run before ActivateStars.
 */
using UnityEngine;

public class StarRating : MonoBehaviour {
   
    private GameObject[] Stars;
    public void SetStars(GameObject[] _stars)
    {
           Stars = _stars;
    }

    public void ActivateStars(int _RATEVALUE)
    {
        UnityEngine.Debug.Log("No Of Stars To SEt " + _RATEVALUE);
        // Turns on the first N stars and off the remaining ones from index 4 down: 3 turns on 0 to
        // 2 and turns off 4 and 3.
        for (int i = 0; i < _RATEVALUE; i++)
        {
            Stars[i].SetActive(true);
        }
        int remaining = 5 - _RATEVALUE;
        for(int i=0;i< remaining;i++)
        {
            Stars[4-i].SetActive(false);
        
        }
    }
}
