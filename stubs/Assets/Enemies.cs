// Stand-in for the enemy scripts: CharacterDamage (health, death raising EnemyKilled) and NPCAttack (hits the player in range every fireRate seconds).
using UnityEngine;

public class CharacterDamage : MonoBehaviour
{
    public delegate void Killed();
    public static event Killed EnemyKilled;

    public float hitPoints = 100f;
    bool dead;

    /// <summary>The hit that takes hitPoints to 0 raises EnemyKilled once and destroys the enemy.</summary>
    public void ApplyDamage(float damage, Vector3 dir, Vector3 attackerPos, Transform attacker, bool isPlayer)
    {
        if (dead) return;
        hitPoints -= damage;
        if (hitPoints > 0) return;
        dead = true;
        EnemyKilled?.Invoke();
        Destroy(gameObject);
    }
}

public class NPCAttack : MonoBehaviour
{
    public delegate void PlayerHealth(float damage);
    public static event PlayerHealth ConsumePlayerHealth;

    public float range = 20f, fireRate = 1f, damage = 5f;
    float charge;

    /// <summary>While the Player is within range, raises ConsumePlayerHealth every fireRate seconds.</summary>
    void Update()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (!player || Vector3.Distance(player.transform.position, transform.position) > range)
        {
            charge = 0;
            return;
        }
        charge += Time.deltaTime;
        if (charge < fireRate) return;
        charge -= fireRate;
        ConsumePlayerHealth?.Invoke(damage);
    }
}
