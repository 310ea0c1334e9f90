using UnityEngine;

/// <summary>
/// Declared for GamePlayManager, which listens for its level objective.
/// </summary>
public class RoofTopFireHandler : MonoBehaviour
{
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
}
