using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game state and lets waiting players join with TakeCable.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public Player[] players = new Player[0];
    public int dropCount;
    public bool gamePaused;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].Controller == null && ReInput.players.GetPlayer(i).GetButtonDown("TakeCable"))
            {
                players[i].SetNumDevice(i);
            }
        }
    }

    public void GameLost()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
