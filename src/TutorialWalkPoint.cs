/*
 * A trigger that fires only on the first entry by an object tagged Player. It then calls the
 * tutorial's final-point step or its joystick-end step, as isLevelComplete selects.
 */
using UnityEngine;
public class TutorialWalkPoint : MonoBehaviour {
    bool once=false;
    public TutorialHandler tutorialHandler;
    public bool isLevelComplete;

    private void OnTriggerEnter(Collider other)
    {

        if (other.tag.Equals("Player")&& once!=true)
        {
            once = true;
            if (isLevelComplete)
            {
                tutorialHandler.FinalPointReached();
            }
            else
            {
                tutorialHandler.JoyStickTutorialEnd();
            }
        }
    }
}
