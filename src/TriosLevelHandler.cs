/*
 * Plays a timed intro cutscene whenever the object is enabled, then hands control to the player's
 * first pickup. PoliceStationHandling swaps the real actors for dummies, animates the dummies on a
 * fixed schedule, restores the real scene and raises ShowLevelObjective. ShowCriminals later
 * starts FadeInOutHandler, which darkens the screen, sends listeners to pickingPosition2 through
 * static events while it is black, and then fades back. SetSound switches the cutscene audio on at
 * the start of the cutscene and off at its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SWS;

public class TriosLevelHandler : MonoBehaviour
{
    public GameObject cutSceneCam;
    public GameObject dummyCriminals;
    public GameObject dummyCivilians;
    public GameObject pickingPosition1;
    public GameObject realCivilian;
    public GameObject realCriminals;
    public GameObject pickingPosition2;
    public GameObject realCivilian2;
    public float delayTime;
    public float fadeAmount;
    public float fadeDelay;
    public Image blackImage;
    /// <summary>
    /// Scratch colour for the fade. Only its alpha is set, so its default black RGB is what the
    /// overlay shows.
    /// </summary>
    Color temp;

    //delegates
    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;

    public delegate void ExitPickingPosition();
    public static event ExitPickingPosition OnExitPickingPosition;

    public delegate void PickingUpPosition(Transform pickPoint);
    public static event PickingUpPosition SetPickUpPosition;

    void OnEnable()
    {
        StartCoroutine(PoliceStationHandling());
    }

    IEnumerator PoliceStationHandling()
    {
        SetSound(true);
        realCriminals.SetActive(false);
        dummyCriminals.SetActive(true);
        cutSceneCam.SetActive(true);
        // The three waits add up to delayTime. With delayTime 5, the shot plays at 2.5 s, the
        // escape starts at 3.5 s and the cutscene ends at 5 s.
        yield return new WaitForSeconds(delayTime - 2.5f);
        dummyCivilians.transform.GetChild(0).GetComponent<Animation>().Play("GotShot");
        yield return new WaitForSeconds(1);
        dummyCriminals.transform.GetChild(0).GetComponent<splineMove>().StartMove();
        dummyCriminals.transform.GetChild(1).GetComponent<splineMove>().StartMove();
        dummyCriminals.transform.GetChild(0).GetComponent<Animation>().Play("run");
        dummyCriminals.transform.GetChild(1).GetComponent<Animation>().Play("run");
        yield return new WaitForSeconds(1.5f);
        cutSceneCam.SetActive(false);
        dummyCriminals.SetActive(false);
        dummyCivilians.SetActive(false);
        pickingPosition1.SetActive(true);
        realCivilian.SetActive(true);
        SetSound(false);

        // This is a static event, so the call is skipped when nothing has subscribed.
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }
    }

    IEnumerator FadeInOutHandler()
    {
        blackImage.gameObject.SetActive(true);
        temp.a = 0;
        blackImage.color = temp;
        blackImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(.5f);

        // Alpha rises by fadeAmount every fadeDelay until it passes 0.9. With fadeAmount 0.25 it
        // goes 0.25, 0.5, 0.75, 1.0 and stops. fadeAmount must be positive or the loop never ends.
        while (temp.a <= .9f)
        {
            temp = blackImage.color;
            temp.a += fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }

        // Both events fire while the screen is dark, so the move to pickingPosition2 is hidden
        // from the player.
        if (OnExitPickingPosition != null)
        {
            OnExitPickingPosition();
        }

        if (SetPickUpPosition != null)
        {
            SetPickUpPosition(pickingPosition2.transform);
        }

        yield return new WaitForSeconds(1);

        // This mirrors the fade in. Starting from 1.0 with a step of 0.25, alpha goes 0.75, 0.5,
        // 0.25, 0 and stops once it is below 0.01.
        while (temp.a >= .01f)
        {
            temp = blackImage.color;
            temp.a -= fadeAmount;
            blackImage.color = temp;
            yield return new WaitForSeconds(fadeDelay);
        }

        blackImage.gameObject.SetActive(false);
    }

    void SetSound(bool check)
    {
        // Chooses the cutscene track by level: levels 3 and 11 use track 6, levels 7 and 8 use
        // track 7, level 5 uses track 8, and level 10 and any other level use track 9.
        if (GameConstants.currentLevel == 3)
        {
            SoundManager.instance.SetCutScene6(check);
        }
        else if (GameConstants.currentLevel == 8)
        {
            SoundManager.instance.SetCutScene7(check);
        }
        else if (GameConstants.currentLevel == 5)
        {
            SoundManager.instance.SetCutScene8(check);
        }
        else if (GameConstants.currentLevel == 10)
        {
            SoundManager.instance.SetCutScene9(check);
        }
        else if (GameConstants.currentLevel == 7)
        {
            SoundManager.instance.SetCutScene7(check);
        }
        else if (GameConstants.currentLevel == 11)
        {
            SoundManager.instance.SetCutScene6(check);
        }
        else
        {
            SoundManager.instance.SetCutScene9(check);
        }

    }

    public void ShowCriminals()
    {
        // The real actors appear at once, while the overlay is still clear for its first half
        // second.
        StartCoroutine(FadeInOutHandler());
        realCivilian2.SetActive(true);
        realCriminals.SetActive(true);
    }

    public void ShowPickingPosition()
    {
        pickingPosition2.SetActive(true);
    }
}
