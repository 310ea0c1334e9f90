using UnityEngine;

/// <summary>
/// A contract level's robot battle: sends the kill target for its enemies and, each time they are
/// all dead, brings them back at their start points as the next wave with the level objective.
/// </summary>
public class RobotBattleHandler : MonoBehaviour
{
    /// <summary>
    /// The enemies as they stand at their start points; each wave is a copy of them.
    /// </summary>
    public GameObject[] enemies;
    GameObject[] wave;

    public delegate void EnemiesToKill(int enemyToKill);
    public static event EnemiesToKill SetEnemiesToKill;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    void OnEnable()
    {
        SpawnWave();
        if (SetEnemiesToKill != null)
        {
            SetEnemiesToKill(enemies.Length);
        }
    }

    void Update()
    {
        foreach (GameObject enemy in wave)
        {
            if (enemy != null)
            {
                return;
            }
        }
        SpawnWave();
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }

    void SpawnWave()
    {
        wave = new GameObject[enemies.Length];
        for (int i = 0; i < enemies.Length; i++)
        {
            wave[i] = Instantiate(enemies[i], enemies[i].transform.position, enemies[i].transform.rotation);
        }
    }
}
