using UnityEngine;

/// <summary>
/// Declared for GamePlayManager, which listens for its kill target and level objective.
/// </summary>
public class RobotBattleHandler : MonoBehaviour
{
    public delegate void EnemiesToKill(int enemyToKill);
    public static event EnemiesToKill SetEnemiesToKill;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
}
