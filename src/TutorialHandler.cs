/*
 * Drives a scripted tutorial as a chain of coroutines and public callbacks. Start fades to black,
 * resets the player and shows the joystick step. A walk point then calls JoyStickTutorialEnd,
 * which fades again and runs the touch pad step, ending with the fly button. The first fly click
 * starts the timed pointer and map steps, a second walk point calls FinalPointReached, and the
 * second fly click completes the level. tutorialTexts needs at least seven entries, indices 0 to
 * 6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TutorialHandler : MonoBehaviour {

    public string[] tutorialTexts;
    public GameObject joyStickButton, FlyButton;
    public GameObject[] touchDetails;
    public Text tutorialTextField;
    public GameObject tutorialHeading;
    public Transform StartPosition;
    public Image blackImage;
    /// <summary>
    /// Shared by both fade coroutines; only its alpha is driven.
    /// </summary>
    Color temp;
    public float fadeDelay, fadeAmount;
    public Transform myPlayer;

    public GameObject pointerToFly,playerPoint;
    public GameObject mapData, secondPosition;
    /// <summary>
    /// Stays false until the first fly click. After that, a click finishes the level instead of
    /// starting the flying steps.
    /// </summary>
    bool isFlying;

    //delegates
    public delegate void JoyStickManager();
    public static event JoyStickManager DisableJoyStick;

    public delegate void LevelComplete();
    public static event LevelComplete LevelCompleteHandler;

    void Start () {
        SoundManager.instance.SetGp(true);
        StartCoroutine(StartTutorial());

    }

    void JoyStickTutorial(bool check)
    {
        tutorialHeading.SetActive(check);
        // Text 0 is set even when hiding the step, and later steps overwrite it.
        tutorialTextField.text = tutorialTexts[0];
        joyStickButton.SetActive(check);
    }
    void ResetPosition()
    {
        myPlayer.position = StartPosition.position;
        myPlayer.rotation = StartPosition.rotation;
    }

    public void JoyStickTutorialEnd()
    {
        playerPoint.SetActive(false);
        JoyStickTutorial(false);
        // This is a static event, raised only when something has subscribed.
        if (DisableJoyStick != null)
        {
            DisableJoyStick();
        }
        StartCoroutine(FadeInOut());
    }

    public void FlyButtonClicked()
    {
        // The button is hidden on every click. FinalPointReached shows it again for the second
        // click.
        FlyButton.SetActive(false);
        if (!isFlying)
        {
            isFlying = true;
            tutorialTextField.text = tutorialTexts[3];
            touchDetails[0].SetActive(true);
            pointerToFly.SetActive(true);
            StartCoroutine(PointerToFlyHandler());
        }
        else
        {
            tutorialHeading.SetActive(false);
            StartCoroutine(CompleteLevel());
        }
        
        
    }
    public  void FinalPointReached()
    {
        mapData.SetActive(false);
        secondPosition.SetActive(false);
        JoyStickTutorial(false);
        if (DisableJoyStick != null)
        {
            DisableJoyStick();
        }
        tutorialHeading.SetActive(true);
        tutorialTextField.text = tutorialTexts[6];
        FlyButton.SetActive(true);
    }

    IEnumerator StartTutorial()
    {
        blackImage.gameObject.SetActive(true);
        temp.a = 0;
        blackImage.color = temp;
        blackImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        // Alpha climbs by fadeAmount every fadeDelay until it is above 0.9. With a step of 0.25 it
        // goes 0.25, 0.5, 0.75, 1.0. fadeAmount must be positive for the loop to end.
        while (temp.a <= .9f)
        {
           
            temp = blackImage.color;
            temp.a += fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);

        }

        yield return new WaitForSeconds(.5f);
        // The player is moved while the screen is fully dark, between two half-second holds.
        ResetPosition();
        yield return new WaitForSeconds(.5f);

        while (temp.a >= .01f)
        {

            temp = blackImage.color;
            temp.a -= fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }

        blackImage.gameObject.SetActive(false);
        JoyStickTutorial(true);
    }

    IEnumerator CompleteLevel()
    {
        // Waits 4 s, raises LevelCompleteHandler, then after 1 s more deactivates this object,
        // which also stops its coroutines.
        yield return new WaitForSeconds(4);
        if (LevelCompleteHandler != null)
        {
            LevelCompleteHandler();
        }
        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);

    }

    IEnumerator PointerToFlyHandler()
    {
        // These steps are timed, not driven by input. Text 4 and the joystick appear after 6 s,
        // and text 5 and the map after 12 s in total.
        yield return new WaitForSeconds(6);
        tutorialTextField.text = tutorialTexts[4];
        pointerToFly.SetActive(false);
        joyStickButton.SetActive(true);
        yield return new WaitForSeconds(6);
        tutorialTextField.text = tutorialTexts[5];
        mapData.SetActive(true);
        secondPosition.SetActive(true);
    }

    IEnumerator TouchPadTutorial()
    {
        tutorialHeading.SetActive(true);
        tutorialTextField.text = tutorialTexts[1];
        // Every touch hint is shown for 6 s, then all are hidden before text 2 and the fly button
        // appear.
        for (int i = 0; i < touchDetails.Length; i++)
        {
            touchDetails[i].SetActive(true);
        }
        yield return new WaitForSeconds(6);
        for (int i = 0; i < touchDetails.Length; i++)
        {
            touchDetails[i].SetActive(false);
        }
        tutorialTextField.text = tutorialTexts[2];
        FlyButton.SetActive(true);
    }


    IEnumerator FadeInOut()
    {
        // Unlike StartTutorial, this sets the colour before activating the image. It ends by
        // chaining into TouchPadTutorial.
        temp.a = 0;
        blackImage.color = temp;
        blackImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);
        while (temp.a <= .9f)
        {

            temp = blackImage.color;
            temp.a += fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);

        }

        yield return new WaitForSeconds(.5f);
        ResetPosition();
        yield return new WaitForSeconds(.5f);

        while (temp.a >= .01f)
        {

            temp = blackImage.color;
            temp.a -= fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }

        blackImage.gameObject.SetActive(false);
        StartCoroutine(TouchPadTutorial());
    }
}
