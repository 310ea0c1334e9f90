using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Robot selection, opened by LevelSelectionScript for the level picked: the robot chosen dresses
/// the player, and play starts the level.
/// </summary>
public class RobotSelectionHandler : MonoBehaviour
{
    public void RobotSelected(int robot)
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.currentRobot = robot;
    }

    public void PlayClicked()
    {
        SoundManager.instance.PlayButtonClickSound();
        GameConstants.PlayLevel = true;
        SceneManager.LoadSceneAsync(1);
    }
}
