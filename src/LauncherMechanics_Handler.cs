using UnityEngine;

/// <summary>
/// The robot's rocket launcher: keeps the nearest live enemy within range as its target, tells the
/// HUD when a target comes or goes, and launches a homing missile at it.
/// </summary>
public class LauncherMechanics_Handler : MonoBehaviour
{
    public float range = 60;
    public GameObject missile;
    public Transform launchPoint;
    GameObject target;
    bool buttonShown;

    public delegate void RocketButton(bool show);
    public static event RocketButton SetRocketButton;

    void Update()
    {
        GameObject nearest = FindTarget();
        if ((nearest != null) != buttonShown && SetRocketButton != null)
        {
            SetRocketButton(nearest != null);
        }
        buttonShown = nearest != null;
        target = nearest;
    }

    GameObject FindTarget()
    {
        GameObject nearest = null;
        float nearestDistance = range;
        foreach (CharacterDamage enemy in FindObjectsOfType(typeof(CharacterDamage)))
        {
            float distance = Vector3.Distance(transform.position, enemy.transform.position);
            if ((enemy.CompareTag("Enemy") || enemy.CompareTag("Flying")) && enemy.hitPoints > 0 && distance <= nearestDistance)
            {
                nearest = enemy.gameObject;
                nearestDistance = distance;
            }
        }
        return nearest;
    }

    public void rocketLauncher_Clicked()
    {
        if (target == null)
        {
            return;
        }
        GameObject rocket = Instantiate(missile, launchPoint.position, launchPoint.rotation);
        rocket.GetComponent<HomingMissile_Launcher>().target = target.transform;
        // The sound manager plays the rocket sound once until its latch is cleared.
        SoundManager.instance.playRocketSoundOnce = false;
        SoundManager.instance.SetRocketFiredSound(true);
    }
}
