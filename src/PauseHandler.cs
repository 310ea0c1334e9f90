/*
 * Handles the pause menu buttons, each of which resets Time.timeScale to 1 and plays the click
 * sound. Resume reshows the banner and jetmap, hides this menu and raises ShowGameControls. Home
 * and restart only raise their static events for listeners, and restart sets
 * GameConstants.PlayLevel first.
 */
using UnityEngine;

public class PauseHandler : MonoBehaviour {

    public delegate void RestartButtonPressed();

    public delegate void HomeButtonPressed();

    public delegate void ShowControls(GameObject dialogueReference);

    public static event HomeButtonPressed OnHomePressed;

    public static event RestartButtonPressed OnRestartPressed;

    public static event ShowControls ShowGameControls;

    public GameObject jetmap;

    public void ResumeClicked()
    {
        Time.timeScale = 1;
        ConsoliGSSUtills.showBanner();
        jetmap.SetActive(true);
        SoundManager.instance.PlayButtonClickSound();
        gameObject.SetActive(false);
        if(ShowGameControls != null)
        {
            ShowGameControls(gameObject);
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
}
