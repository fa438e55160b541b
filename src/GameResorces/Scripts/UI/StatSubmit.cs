using Facebook.Unity;
using UnityEngine;

// The object "StatsSubmit": hands a new high score to the leaderboard.
public class StatSubmit : MonoBehaviour
{
    public void SubmitStats(int score)
    {
        FB.SubmitScore(score, ScoreSubmitted);
    }

    void ScoreSubmitted(ResultBase result)
    {
        if (result.Error != null)
        {
            Debug.Log("error " + result.Error);
        }
    }
}
