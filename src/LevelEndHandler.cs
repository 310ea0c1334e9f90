/*
 * Each button sets time back to 1, plays the click and raises its event, leaving the scene change
 * to the listeners. Next and Restart also set GameConstants.PlayLevel; Home leaves it unchanged.
 */
using UnityEngine;

/// <summary>
/// Buttons of the level-complete and level-failed dialogues; like PauseHandler, they restore time
/// and leave the scene change to the listeners.
/// </summary>
public class LevelEndHandler : MonoBehaviour
{
    public delegate void NextButtonPressed();
    public delegate void RestartButtonPressed();
    public delegate void HomeButtonPressed();

    public static event NextButtonPressed OnNextPressed;
    public static event RestartButtonPressed OnRestartPressed;
    public static event HomeButtonPressed OnHomePressed;

    public void NextClicked()
    {
        GameConstants.PlayLevel = true;
        // Time.timeScale is global and outlives scene loads, so it is reset before listeners
        // change scenes. This undoes the 0 that the end dialogues may have left.
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();
        if (OnNextPressed != null)
        {
            OnNextPressed();
        }
    }

    public void RestartClicked()
    {
        GameConstants.PlayLevel = true;
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();
        if (OnRestartPressed != null)
        {
            OnRestartPressed();
        }
    }

    public void HomeClicked()
    {
        Time.timeScale = 1;
        SoundManager.instance.PlayButtonClickSound();
        if (OnHomePressed != null)
        {
            OnHomePressed();
        }
    }
}
