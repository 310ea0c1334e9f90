/*
 * Marks a parking target. When the Player's collider enters, the car two parents up is held by its
 * handbrake each physics step until its speed is 1 or below, and the level completes 1 s later. A
 * Submarine entering completes the level after 3 s. Either entry hides the Controls of the
 * LevelHandler two parents above this object, and completion is reported through the
 * Gameplay_Script_Handler found by the GSH tag in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParkedScript : MonoBehaviour {

	RCC_CarControllerV3 rcc_Car;
    Gameplay_Script_Handler GSH;

    public bool triggered;
    public bool Completed;

    void Start()
    {
        GSH = GameObject.FindGameObjectWithTag("GSH").GetComponent<Gameplay_Script_Handler>();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // The Player collider must sit two levels below the object that carries
            // RCC_CarControllerV3.
            rcc_Car = other.gameObject.transform.parent.parent.GetComponent<RCC_CarControllerV3>();
            gameObject.transform.parent.parent.GetComponent<LevelHandler>().Controls.SetActive(false);
            triggered = true;
        }
        else if (other.gameObject.CompareTag("Submarine"))
        {
            gameObject.transform.parent.parent.GetComponent<LevelHandler>().Controls.SetActive(false);
            Completed = true;
            StartCoroutine(Delay_Complete(3));
        }
        else
        {
            return;
        }

        // The Player or Submarine entering hides the first five sibling markers and disables this
        // trigger, so the spot fires only once; other colliders leave it as it is.
        gameObject.transform.parent.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.parent.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.parent.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.parent.GetChild(3).GetComponent<MeshRenderer>().enabled = false;
        gameObject.transform.parent.GetChild(4).GetComponent<MeshRenderer>().enabled = false;
        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    void FixedUpdate()
    {
        if (triggered)
        {
            // The handbrake is forced on every physics step once triggered, including after
            // completion.
            rcc_Car.handbrakeInput = 1;
            // Completed is set alongside the coroutine, so only one completion starts. For
            // example, a speed of 0.8 starts it, and the next step is skipped because Completed is
            // already true.
            if (rcc_Car.speed <= 1 && !Completed)
            {
                StartCoroutine(Delay_Complete(1));
                Completed = true;
            }
        }
    }

    IEnumerator Delay_Complete(float sec)
    {       
        yield return new WaitForSeconds(sec);
        GSH.level_complete_dailoug();
    }
}
