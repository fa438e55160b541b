/*
 * Holds one leaderboard row: an image object and its name, score and rank strings.
 */
using UnityEngine;

public class leaderboardUserInfo : MonoBehaviour
{
    public GameObject Image { get; set; }
    public string name { get; set; }
    public string score { get; set; }
    public string rank { get; set; }
}
