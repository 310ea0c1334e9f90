using UnityEngine;

/// <summary>
/// Declared for GamePlayManager, which listens for the drop point.
/// </summary>
public class DropPerson : MonoBehaviour
{
    public delegate void DropingPosition();
    public static event DropingPosition OnDropingPosition;
}
