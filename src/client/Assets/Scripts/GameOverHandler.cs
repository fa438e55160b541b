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

    public void show(GameOverCause cause)
    {
        GameLogic gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();

        switch (cause)
        {
            case GameOverCause.OUTOFTIME:
                if (UiManager.Instance.DeathMessage != null)
                {
                    UiManager.Instance.DeathMessage.DisplayDeathMessage(timeOutMessage);
                }
                gameLogic.GameOver(GameState.OUTOFTIME);
                break;
        }
    }
}
