/*
 * Each frame the missile faces its target and moves toward it at speed units a second. Within
 * hitDistance it raises RocketFired once, as the hit flag guards, and it keeps following the
 * target. It does not destroy itself on a hit; listeners get the missile and can call
 * DestroyGameobject. If the target is gone first, the missile removes itself.
 */
using UnityEngine;

/// <summary>
/// The rocket launcher's missile: flies at its target and reports the hit through RocketFired.
/// </summary>
public class HomingMissile_Launcher : MonoBehaviour
{
    public Transform target;
    public float speed = 40;
    public float hitDistance = 1;
    bool hit;

    public delegate void Fired(GameObject enemy, HomingMissile_Launcher missile);
    public static event Fired RocketFired;

    void Update()
    {
        if (target == null)
        {
            DestroyGameobject();
            return;
        }
        transform.LookAt(target);
        transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        if (!hit && Vector3.Distance(transform.position, target.position) <= hitDistance)
        {
            hit = true;
            if (RocketFired != null)
            {
                RocketFired(target.gameObject, this);
            }
        }
    }

    public void DestroyGameobject()
    {
        Destroy(gameObject);
    }
}
