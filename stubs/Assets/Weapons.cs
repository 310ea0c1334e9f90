// Stand-in for the flight kit's weapons and damage: WeaponController launches projectiles, WeaponBase hits, DamageManager takes hits and dies.
using UnityEngine;

public class WeaponController : MonoBehaviour
{
    public GameObject BulletPrefab, RocketPrefab;
    GameObject current;

    /// <summary>Fires the selected projectile (the bullet until another is chosen) from this object.</summary>
    public void LaunchWeapon()
    {
        GameObject prefab = current ? current : BulletPrefab;
        if (!prefab) return;
        GameObject shot = Instantiate(prefab, transform.position, transform.rotation);
        WeaponBase weapon = shot.GetComponent<WeaponBase>();
        if (weapon) weapon.Owner = gameObject;
    }

    public void BulletFire()
    {
        current = BulletPrefab;
        LaunchWeapon();
    }

    public void RocketFire()
    {
        current = RocketPrefab;
        LaunchWeapon();
    }
}

public class WeaponBase : MonoBehaviour
{
    public bool RigidbodyProjectile;
    public GameObject Owner;
    public float Damage = 10f;

    /// <summary>Damages what it hits that has a DamageManager, except its owner, and is gone.</summary>
    void OnCollisionEnter(Collision collision)
    {
        DamageManager target = collision.gameObject.GetComponent<DamageManager>();
        if (!target) return;
        for (Transform t = collision.transform; t; t = t.parent)
            if (t.gameObject == Owner) return;
        target.ApplyDamage(Damage, Owner);
        Destroy(gameObject);
    }
}

public class DamageManager : MonoBehaviour
{
    public float HP = 100f;
    /// <summary>Spawned where the object dies, when set.</summary>
    public GameObject Effect;
    bool dead;

    public void ApplyDamage(float damage, GameObject killer)
    {
        if (dead) return;
        HP -= damage;
        if (HP > 0) return;
        dead = true;
        SendMessage("OnDead", killer);
        if (Effect) Instantiate(Effect, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
