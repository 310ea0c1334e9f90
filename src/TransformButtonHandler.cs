using UnityEngine;

/// <summary>
/// Declared for GamePlayManager, which listens for a failed level.
/// </summary>
public class TransformButtonHandler : MonoBehaviour
{
    public delegate void LevelFailed();
    public static event LevelFailed LevelFailedHandler;
}
