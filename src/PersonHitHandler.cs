/*
 * Runs a timed hit cut scene. Start's coroutine waits walkingDelay, moves the person along its
 * spline for hitDelay, then stops it with an ouch sound, the Stumble flag and halted wheel
 * animations. After 6 s it swaps in the injured person and pick-up spot, ends the cut-scene camera
 * and sound, raises ShowLevelObjective and shows trafficCar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PersonHitHandler : MonoBehaviour {

    public GameObject walkingPerson;
    public GameObject pickingSpot;
    public GameObject cutSceneCam;
    public delegate void ShowObjective();

    public static event ShowObjective ShowLevelObjective;

    public Animation[] wheelAnims;

    public float hitDelay;
    public float walkingDelay;
    Animator walk;
    SWS.splineMove walkingPersonMovement;

    public GameObject realInjuredPerson;
    public GameObject trafficCar;
    private void Awake()
    {
        // Hidden in Awake, before Start begins the scene, so the traffic car stays out until the
        // scene ends.
        trafficCar.SetActive(false);
    }
    // Use this for initialization
    void Start () {
        walkingPersonMovement = walkingPerson.GetComponent<SWS.splineMove>();
        walk = walkingPerson.GetComponent<Animator>();
        StartCoroutine(PersonHit());
	}

    IEnumerator PersonHit()
    {
        SoundManager.instance.SetCutScene4(true);
        yield return new WaitForSeconds(walkingDelay);
        
        walkingPersonMovement.StartMove();
        yield return new WaitForSeconds(hitDelay);

        walkingPersonMovement.Stop();
        SoundManager.instance.PlayOuchSound();
        walk.SetBool("Stumble", true);

        for(int i = 0; i < wheelAnims.Length; i++)
        {
            wheelAnims[i].Stop();
        }

        yield return new WaitForSeconds(6);

        cutSceneCam.SetActive(false);
        pickingSpot.SetActive(true);
        realInjuredPerson.SetActive(true);
        walkingPerson.SetActive(false);
        SoundManager.instance.SetCutScene4(false);
        if(ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
        trafficCar.SetActive(true);
    }
}
