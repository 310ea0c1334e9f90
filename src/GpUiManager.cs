/*
 * The level's HUD, holding which control set to bring back and whether the robot has died. Every
 * dialogue opens through ShowDialogue, which hides both control sets and raises DisableJoyStick;
 * closing a dialogue goes through ShowControls, which restores the set that jetMode records.
 * Health arrives as a fraction in UpdateHealthBar, which raises the warning events and
 * OnRobotDied. Most button handlers only raise static events, and nothing happens when no one
 * listens. Completing a level writes the unlock progress to PlayerPrefs at once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's HUD: the objective, pause, level-complete and level-failed dialogues, the robot and
/// jet controls, the health and enemy bars. Its buttons reach gameplay through static events.
/// </summary>
public class GpUiManager : MonoBehaviour
{
    public GameObject objectiveDialogue, pauseDialogue, levelCompleteDialogue, levelFailDialogue;
    public GameObject robotControls, jetControls;
    public GameObject flyButton, pickUpButton, rocketLauncherButton, weaponButtons, enemyBar;
    public Text enemyBarText;
    public Image healthBar;
    public Sprite flySprite, landSprite;

    /// <summary>
    /// The form whose controls come back after a dialogue. Awake sets it from the level number, and
    /// RobotControlsActive and JetControlsActive overwrite it.
    /// </summary>
    bool jetMode;
    /// <summary>
    /// Latch so that OnRobotDied fires once per instance, however many later updates stay at 0.
    /// </summary>
    bool robotDied;

    //delegates
    public delegate void ButtonPressed();
    public static event ButtonPressed OnFlyPressed;
    public static event ButtonPressed OnEquipWeaponPressed;
    public static event ButtonPressed OnRocketFirePressed;
    public static event ButtonPressed OnPickUpPressed;
    public static event ButtonPressed OnSwitchToRobotMode;
    public static event ButtonPressed OnSwitchTojetMode;
    public static event ButtonPressed OnBoost;
    public static event ButtonPressed OnBoostDeactive;

    public delegate void FireButton(bool pressed);
    public static event FireButton OnFirePressed;

    public delegate void GameState();
    public static event GameState DisableJoyStick;
    public static event GameState StopRobotFlying;
    public static event GameState ShowWarning;
    public static event GameState CancelWarning;
    public static event GameState OnRobotDied;

    /// <summary>
    /// A level starts neither won nor lost, in jet form on levels 1 and 2 as GameManager sets it.
    /// </summary>
    void Awake()
    {
        GameConstants.levelComplete = false;
        GameConstants.levelFailed = false;
        jetMode = GameConstants.currentLevel == 1 || GameConstants.currentLevel == 2;
    }

    /// <summary>
    /// Both control sets are hidden because the player may be in either form when a dialogue opens.
    /// </summary>
    void ShowDialogue(GameObject dialogue)
    {
        RobotControlsHide();
        JetControlsHide();
        dialogue.SetActive(true);
        if (DisableJoyStick != null)
        {
            DisableJoyStick();
        }
    }

    public void ShowObjectiveDialogue(string text)
    {
        // ShowControls does not restore Time.timeScale, so whatever closes this dialogue must set
        // time running again.
        Time.timeScale = 0;
        ShowDialogue(objectiveDialogue);
        objectiveDialogue.GetComponent<ObjectiveDialogueHandler>().SetObjectiveText(text);
    }

    /// <summary>
    /// Closes the dialogue and brings back the controls of the form the player is in.
    /// </summary>
    public void ShowControls(GameObject dialogue)
    {
        dialogue.SetActive(false);
        if (jetMode)
        {
            JetControlsActive();
        }
        else
        {
            RobotControlsActive();
        }
    }

    /// <summary>
    /// Completing a level opens the next one in both level counters: LevelsUnlocked counts from 0
    /// for the level cards, unlockLevel from 1 for the level buttons, up to the last button.
    /// </summary>
    public void ShowLevelCompleteDialogue()
    {
        // The flag is set first so that the guards in Gameplay_Script_Handler refuse a second end
        // dialogue from the timer or the parking spot.
        GameConstants.levelComplete = true;
        ShowDialogue(levelCompleteDialogue);
        // Example: finishing currentLevel 3 raises LevelsUnlocked to 4 if it is lower. A replayed
        // earlier level never lowers the stored value.
        if (PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked, 0) < GameConstants.currentLevel + 1)
        {
            PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, GameConstants.currentLevel + 1);
        }
        // Example: with Selected_level 4 the next level is 5. On the last level, min(TotalLevels +
        // 1, TotalLevels) keeps the value at TotalLevels, so no button past the last is unlocked.
        int nextLevel = System.Math.Min(PlayerPrefs.GetInt("Selected_level", 1) + 1, GameConstants.TotalLevels);
        if (PlayerPrefs.GetInt("unlockLevel", 1) < nextLevel)
        {
            PlayerPrefs.SetInt("unlockLevel", nextLevel);
        }
        // The progress is written to disk now rather than left for the save on exit.
        PlayerPrefs.Save();
    }

    public void ShowLevelFailDialogue()
    {
        // The failed flag blocks later calls to level_complete_dailoug, so a failed level cannot
        // also be won through Gameplay_Script_Handler.
        GameConstants.levelFailed = true;
        ShowDialogue(levelFailDialogue);
    }

    public void UpdateEnemyBar(string text)
    {
        enemyBarText.text = text;
    }

    /// <summary>
    /// Below 0.3 the warning is raised, above it cancelled; the robot dies once, at 0.
    /// </summary>
    public void UpdateHealthBar(float value)
    {
        healthBar.fillAmount = value;
        // Example: 0.25 raises ShowWarning and 0.5 raises CancelWarning. The cancel is raised on
        // every update at or above 0.3, not only when crossing back.
        if (value < 0.3f)
        {
            if (ShowWarning != null)
            {
                ShowWarning();
            }
        }
        else if (CancelWarning != null)
        {
            CancelWarning();
        }
        // Values at or below 0 also raise ShowWarning first, since they pass the check above.
        if (value <= 0 && !robotDied)
        {
            robotDied = true;
            if (OnRobotDied != null)
            {
                OnRobotDied();
            }
        }
    }

    /// <summary>
    /// The fly button gives way to the pick-up button, and StopRobotFlying lets listeners bring the
    /// robot down to pick up.
    /// </summary>
    public void ManagePickUp()
    {
        pickUpButton.SetActive(true);
        flyButton.SetActive(false);
        if (StopRobotFlying != null)
        {
            StopRobotFlying();
        }
    }

    public void HasPickedUp()
    {
        pickUpButton.SetActive(false);
        flyButton.SetActive(true);
    }

    public void TutuorialEnd()
    {
        // The tutorial's end counts as a completed level, so it runs the same unlock steps.
        PlayerPrefs.SetInt("Tutorial_Done", 1);
        PlayerPrefs.Save();
        ShowLevelCompleteDialogue();
    }

    public void SetFlying(bool flying)
    {
        // While flying the button shows the land sprite, because pressing it then lands.
        flyButton.GetComponent<Image>().sprite = flying ? landSprite : flySprite;
    }

    public void SetGamePaused(bool paused)
    {
        if (paused)
        {
            Time.timeScale = 0;
            ShowDialogue(pauseDialogue);
        }
        else
        {
            // Unpausing restores time before handing the controls back through ShowControls.
            Time.timeScale = 1;
            ShowControls(pauseDialogue);
        }
    }

    public void RobotControlsActive()
    {
        jetMode = false;
        robotControls.SetActive(true);
    }

    public void RobotControlsHide()
    {
        robotControls.SetActive(false);
    }

    public void JetControlsActive()
    {
        jetMode = true;
        jetControls.SetActive(true);
    }

    public void JetControlsHide()
    {
        jetControls.SetActive(false);
    }

    public void setRocketLauncherButton(bool status)
    {
        rocketLauncherButton.SetActive(status);
    }

    /// <summary>
    /// 1: shooting, with weapon buttons and the enemy bar; 2: rescue, with neither; 3: both jobs.
    /// </summary>
    public void SetLevelType(int type)
    {
        // Example: type 3, like 1, shows both the weapon buttons and the enemy bar. Only type 2
        // hides them.
        weaponButtons.SetActive(type != 2);
        enemyBar.SetActive(type != 2);
    }

    #region Buttons
    /// <summary>
    /// An event with no subscribers is null, so raising it unchecked would throw.
    /// </summary>
    static void Raise(ButtonPressed buttonEvent)
    {
        if (buttonEvent != null)
        {
            buttonEvent();
        }
    }

    public void FlyClicked() { Raise(OnFlyPressed); }
    public void EquipWeaponClicked() { Raise(OnEquipWeaponPressed); }
    public void RocketFireClicked() { Raise(OnRocketFirePressed); }
    public void PickUpClicked() { Raise(OnPickUpPressed); }
    public void SwitchToRobotClicked() { Raise(OnSwitchToRobotMode); }
    public void SwitchToJetClicked() { Raise(OnSwitchTojetMode); }
    public void BoostPressed() { Raise(OnBoost); }
    public void BoostReleased() { Raise(OnBoostDeactive); }
    public void PauseClicked() { SetGamePaused(true); }

    public void FirePressed(bool pressed)
    {
        // The minigun sound follows the held state before any listener runs. On release, pressed
        // is false and the sound is turned off.
        SoundManager.instance.SetMiniGunFiredSound(pressed);
        if (OnFirePressed != null)
        {
            OnFirePressed(pressed);
        }
    }
    #endregion
}
