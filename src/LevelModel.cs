using UnityEngine;

/// <summary>
/// This script contains all the information for each level
/// Level Type: Shooting or Rescue
/// Objective Message
/// Start Position
/// Cage Picking Point
/// Number of enemies to spawn
/// </summary>
public class LevelModel : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Level type flags read by the level handler. If more than one is set, each one raises its own
    /// level-type event.
    /// </summary>
    public bool isShootingLevel = false;
    public bool isRescueLevel = false;
    public string objectiveText;
    public Transform startPosition;
    public Transform pickingPosition;
    /// <summary>
    /// Number of enemies sent to listeners as the kill target on shooting and dual levels.
    /// </summary>
    public int criminalCount;

    public int criminalCountOnGround = 0;
    public int criminalCountFlying = 0;
    public bool isFlyingLevel = false;

    public bool isDualLevel = false;
    public int criminalKilledFlying;

    public GameObject[] _underWaterEnemies;
    #endregion
}
