using UnityEngine;

/// <summary>
/// Tagged "GSH": lets the truck level's timer and parking spot open the level's end dialogues,
/// only while the level has not yet ended.
/// </summary>
public class Gameplay_Script_Handler : MonoBehaviour
{
    public GpUiManager gpUiManager;

    public void level_complete_dailoug()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            gpUiManager.ShowLevelCompleteDialogue();
        }
    }

    public void level_fail_dailoug()
    {
        if (!GameConstants.levelFailed && !GameConstants.levelComplete)
        {
            gpUiManager.ShowLevelFailDialogue();
        }
    }
}
