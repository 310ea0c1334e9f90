using UnityEngine;

/// <summary>
/// Sits beside HeroCtrl on the robot: its health, its weapons, and the messages that the
/// controller's animations send (PersonPickedUp, Landed), passed on as static events.
/// </summary>
public class HeroControllerExtension : MonoBehaviour
{
    public float maxHealth = 100;
    public GameObject[] weapons;
    float health;

    public delegate void HealthLeft(float normalizedHealth);
    public static event HealthLeft NormalizedHealthLeft;

    public delegate void PersonPickUp();
    public static event PersonPickUp SwitchPersons;
    public static event PersonPickUp HasPickedUpPerson;

    public delegate void Landing();
    public static event Landing OnLandingEffect;

    /// <summary>
    /// The double health upgrade from the store doubles the pool.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.GetInt(MyPlayerPrefs.doubleHealth, 0) == 1)
        {
            maxHealth *= 2;
        }
        health = maxHealth;
    }

    public void ApplyDamage(float damage)
    {
        SetHealth(health - damage);
    }

    public void AddHealth(float amount)
    {
        SetHealth(health + amount);
    }

    void SetHealth(float value)
    {
        health = Mathf.Clamp(value, 0, maxHealth);
        if (NormalizedHealthLeft != null)
        {
            NormalizedHealthLeft(health / maxHealth);
        }
    }

    public void ShowWeaponary()
    {
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(true);
        }
    }

    void PersonPickedUp()
    {
        if (SwitchPersons != null)
        {
            SwitchPersons();
        }
        if (HasPickedUpPerson != null)
        {
            HasPickedUpPerson();
        }
    }

    void Landed()
    {
        if (OnLandingEffect != null)
        {
            OnLandingEffect();
        }
    }
}
