/*
 * Aims and fires a minigun. Each LateUpdate line-casts from startPosition to this object's first
 * child. While gunStartFiring is set through fireButton_State, an Enemy or Flying hit raises the
 * static GunBulletsFired event, spawns an impact effect and reads the target's CharacterDamage
 * hitPoints, which Update then uses to keep ParentTransform facing a living target. Hits tagged
 * Envirenment only get the effect. Firing frames also enable the tracer emission, start one
 * shell-ejecting coroutine chain and keep the camera shaking. Releasing clears the target, flags,
 * chain, emission and muzzle mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MiniGun_FireScript_Handler : MonoBehaviour
{
    private RaycastHit hit;
    public GameObject miniGun_FrontSideRotator;
    public GameObject emptyShellSpawn_location;
    public GameObject emptyshells;
    public GameObject bulletTracer;
    public GameObject emptyShellSpawn_locationForGun2;
    public GameObject fireParticle;

    public float customFire_delay;
    public float barrelRotationSpeed;
    public bool firing;
    public bool stopping;
    private ParticleSystem pst;
    public bool gunStartFiring;
    private bool once;
    public Transform startPosition;

    public delegate void BulletsFired(GameObject enemy);

    public static event BulletsFired GunBulletsFired;

    public delegate void ChangeYAxis(int minY, int maxY);
    public static event ChangeYAxis SetYAxis;

    public GameObject scanner, targetLocked, greenCrossHair, redCrossHair;
    public ShakeCamera cam;
    public Material playerMat;
    /// <summary>
    /// Starts at 1 and, after a hit, holds that enemy's hitPoints; Update stops aiming once it
    /// drops to 0 or below, while newTarget still keeps the last living target.
    /// </summary>
    private float healthOfEnemy = 1;

    private void Start()
    {
        // The tracer's particle system is cached once here, and LateUpdate switches its emission
        // on or off every frame.
        pst = bulletTracer.GetComponent<ParticleSystem>();
    }

    IEnumerator scanTarget()
    {
        scanner.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        scanner.SetActive(false);
        targetLocked.SetActive(true);
        onceAgain = false;
        isTargetLocked = true;
    }

    public bool gunOne;
    Color temp;

    private bool isTargetLocked;

    private bool onceAgain;

    private Transform newTarget;
    public Transform ParentTransform;
    private void Update()
    {        
        if (newTarget != null)       
        {
            if (healthOfEnemy > 0)
            {
                ParentTransform.LookAt(newTarget);
            }
        }
    }

    private void LateUpdate()
    {
        if (Physics.Linecast(startPosition.position, transform.GetChild(0).position, out hit))
        {
            if (hit.transform.CompareTag("Enemy") || hit.transform.CompareTag("Flying"))
            {
                if (gunStartFiring)
                {
                    ApplyDamage(hit.transform.gameObject);
                    spawnParticle(hit.transform, hit.point);
                    // Every Enemy or Flying object needs a CharacterDamage component, and
                    // hitPoints is read after GunBulletsFired has run, so it sees any change its
                    // handlers made synchronously.
                    healthOfEnemy = hit.transform.gameObject.GetComponent<CharacterDamage>().hitPoints;
                    if (healthOfEnemy > 0)
                    {
                        newTarget = hit.transform;
                    }
                }
            }
            else if (gunStartFiring && hit.transform.tag.Equals("Envirenment"))
            {
                spawnParticle(hit.transform, hit.point);
            }
        }
        Debug.DrawLine(startPosition.position, transform.GetChild(0).position, Color.red);
        if (gunStartFiring)
        {
            fireBarrel_Rotation();
            firing = true;
            stopping = false;
            // spawnEmptyBullets restarts itself, so starting it every frame would stack parallel
            // chains; once allows a single chain per press.
            if (!once)
            {
                once = true;
                StartCoroutine("spawnEmptyBullets");
            }
            ParticleSystem.EmissionModule em = pst.emission;
            em.enabled = true;
            // Checking isShakeRunning keeps a held trigger from restarting the shake on every
            // frame.
            if (!cam.isShakeRunning)
            {
                cam.shakeIntensity = 0.001f;
                cam.DoShake();
            }
        }
        else if (!gunStartFiring)
        {
            newTarget = null;
            once = false;
            // StopCoroutine by name ends the running link of the chain, and once is cleared
            // alongside it so the next press starts a fresh chain.
            StopCoroutine("spawnEmptyBullets");
            firing = false;
            stopping = true;
            miniGun_FrontSideRotator.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
            ParticleSystem.EmissionModule em = pst.emission;
            em.enabled = false;
        }
    }

    /// <summary>
    /// Self-restarting loop: one shell every 0.1 s while firing is true; releasing the fire button
    /// stops the chain.
    /// </summary>
    IEnumerator spawnEmptyBullets()
    {
        yield return new WaitForSeconds(0.1f);
        if (firing)
        {
            if (gunOne)
            {
                Instantiate(emptyshells, emptyShellSpawn_location.transform.position, emptyShellSpawn_location.transform.rotation);
            }
            else
            {
                Instantiate(emptyshells, emptyShellSpawn_locationForGun2.transform.position, emptyShellSpawn_locationForGun2.transform.rotation);
            }
            StartCoroutine("spawnEmptyBullets");
        }
    }

    public void fireButton_State(bool pressed)
    {
        if (pressed)
        {
            gunStartFiring = true;
        }
        else
        {
            gunStartFiring = false;
        }
    }

    /// <summary>
    /// The null check skips raising the event when nothing is subscribed, which would otherwise
    /// throw.
    /// </summary>
    private void ApplyDamage(GameObject enemyObject)
    {
        if (gunStartFiring && GunBulletsFired != null)
        {
            GunBulletsFired(enemyObject);
        }
    }

    private void fireBarrel_Rotation()
    {
    }

    private void spawnParticle(Transform obj, Vector3 pos)
    {

        // The effect takes the hit object's rotation, not the surface normal, and is destroyed
        // after 1 s.
        GameObject impactEffect = Instantiate(fireParticle, pos, obj.rotation);
        Destroy(impactEffect, 1f);
    }
}
