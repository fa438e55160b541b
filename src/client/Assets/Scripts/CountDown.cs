/*
 * Once at Awake, shows in a label the days left until a fixed release date, or 0 once that date
 * has passed.
 */
using UnityEngine;
using System;

public class CountDown : MonoBehaviour {

    public UILabel releaseDateLabel;
    DateTime dateOfRelease = new DateTime( 2016, 11, 21 );

    // Use this for initialization
    void Awake () {
        if (DateTime.Today > dateOfRelease) {
            releaseDateLabel.text = "0";
        }
        else {
            // Both values fall on midnight, so TotalDays is a whole number.
            releaseDateLabel.text = (dateOfRelease - DateTime.Today).TotalDays.ToString();
        }
    }
}
