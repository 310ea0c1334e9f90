using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits in the routing scene: loads the scene named by GameConstants.current_State.
/// </summary>
public class GameStateHandler : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadScene(GameConstants.current_State);
    }
}
