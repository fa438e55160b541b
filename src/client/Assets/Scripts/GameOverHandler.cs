using UnityEngine;

// The object "GameOverhandler": ends the run for a cause, telling the player why.
public class GameOverHandler : MonoBehaviour
{
    [SerializeField]
    private string timeOutMessage = "Out of time";

    private static GameOverHandler instance;

    public static GameOverHandler GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    // the one cause is OUTOFTIME
    public void show(GameOverCause cause)
    {
        UiManager.Instance.DeathMessage.DisplayDeathMessage(timeOutMessage);
        GameObject.Find("GameLogic").GetComponent<GameLogic>().GameOver(GameState.OUTOFTIME);
    }
}
