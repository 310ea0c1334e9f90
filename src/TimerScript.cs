/*
 * Counts down from TotaltimerValue each frame and shows whole seconds in its first child's Text.
 * One second after reaching zero, it asks the handler on the GSH-tagged object to show the
 * level-fail dialog. Setting Stop freezes the count.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TimerScript : MonoBehaviour {

    public float TotaltimerValue;

    public Gameplay_Script_Handler GSH;

    public Text TimerImage;

    public bool Stop = false;
    
    // Use this for initialization
    void Start()
    {
        // Needs an object tagged GSH in the scene and a Text on this object's first child.
        GSH = GameObject.FindGameObjectWithTag("GSH").GetComponent<Gameplay_Script_Handler>();
        TimerImage = gameObject.transform.GetChild(0).GetComponent<Text>();
        currentTime = TotaltimerValue;
        
    }
    float currentTime;

    // Update is called once per frame
    void Update()
    {
        if (!Stop)
        {
            if (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                // The cast truncates: 12.7 shows 12, and the last second shows 0.
                TimerImage.text = ((int)currentTime).ToString();
            }
            else
            {
                // Stop is set first so the fail coroutine starts only once.
                Stop = true;
                StartCoroutine(Delay_Fail());
            }
        }
    }

    IEnumerator Delay_Fail()
    {
        yield return new WaitForSeconds(1);
        if (GSH != null)
        {
            Debug.Log("Delay_Fail..kdhsafda");
            GSH.level_fail_dailoug();

        }
    }
}
