using UnityEngine;

/// <summary>
/// Declared for GamePlayManager, which counts its kills.
/// </summary>
public class YachtController : MonoBehaviour
{
    public delegate void Killed();
    public static event Killed EnemyKilled;
}
