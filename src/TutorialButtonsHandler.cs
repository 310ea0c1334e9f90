using UnityEngine;

/// <summary>
/// Declared for GamePlayManager, which listens for a completed level.
/// </summary>
public class TutorialButtonsHandler : MonoBehaviour
{
    public delegate void LevelComplete();
    public static event LevelComplete LevelCompleteHandler;
}
