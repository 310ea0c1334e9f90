using UnityEngine;

/// <summary>
/// Tagged "GSH": lets the truck level's timer and parking spot open the level's end dialogues.
/// </summary>
public class Gameplay_Script_Handler : MonoBehaviour
{
    public GpUiManager gpUiManager;

    public void level_complete_dailoug()
    {
        gpUiManager.ShowLevelCompleteDialogue();
    }

    public void level_fail_dailoug()
    {
        gpUiManager.ShowLevelFailDialogue();
    }
}
