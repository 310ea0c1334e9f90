/*
 * Chooses in Awake, from GameConstants flags, whether the scene opens level selection, a gameplay
 * level or the main menu, and clears the flags it consumed. Gameplay setup turns on shared objects
 * and picks jet or robot mode by level number, using delayed coroutines for jet speed and the
 * switch to robot controls.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using System.Collections;



public class GameManager : MonoBehaviour
{
    public GameObject mainMenu;

    public GameObject[] ssDetails;
    public GameObject levelHandler;
    public GameObject gpManager;
    public GameObject gpUiManager;
    public GameObject Environment;


    public GameObject character;
    public GameObject npcManager;
    public GameObject mainCam;
    public GameObject robotControls;
    public GameObject jetControls;

    public GameObject cityMap;
    public GameObject jetMap;
    public GameObject convertToJetButton;
    public GameObject convertToRobotButton;
    public GameObject dailyAwardDialogue;

    /// <summary>
    /// Set by HideBanner; ShowBanner checks it after its delay so a banner hidden for gameplay
    /// stays hidden.
    /// </summary>
    bool bannerNotVisible;

    void Awake()
    {
        // Writes 0 only when the key is absent, so a saved tutorial status is kept.
        if (!PlayerPrefs.HasKey("flyingTutorialStatus"))
        {
            PlayerPrefs.SetInt("flyingTutorialStatus", 0);
            PlayerPrefs.Save();
        }

        if (GameConstants.splash)
        {
            GameConstants.splash = false;
        }

        // TakeToSs wins over PlayLevel, and PlayLevel only starts a level when takeToMm is not
        // also set.
        if (GameConstants.TakeToSs)
        {
            SetLevelSelection();
        } else if (GameConstants.PlayLevel && !GameConstants.takeToMm)
        {
            SetGame();
        } else
        {
            SetMm(); 
        }
    }


    void OnEnable()
    {
      
    }

    void OnDisable()
    {
      
    }

    void SetLevelSelection()
    {
        ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Back To Level Selection Screen.");
        GameConstants.PlayLevel = false;
        SoundManager.instance.SetSelectionScreenMusic(true);
        GameConstants.TakeToSs = false;

        ConsoliGSSUtills.showBanner();

        GameConstants.takeToMm = false;

        // Turns on every level-selection object assigned in the inspector.
        for (int i = 0; i < ssDetails.Length; i++)
            ssDetails[i].SetActive(true);
    }

    void SetGame()
    {
        HideBanner();
        GameConstants.PlayLevel = false;

        Environment.SetActive(true);

        levelHandler.SetActive(true);
        
        // Levels 1 and 2 use the character's first child with jet controls and the jet map, and
        // turn mainCam off; all other levels use the second child and keep mainCam on.
        switch (GameConstants.currentLevel)
        {
            case 1:
            case 2:
                mainCam.SetActive(false);
                npcManager.SetActive(true);
                gpUiManager.SetActive(true);
                gpManager.SetActive(true);

                character.transform.GetChild(0).gameObject.SetActive(true);
                StartCoroutine(JetSpeedControls());
                robotControls.SetActive(false);
                jetControls.SetActive(true);
                jetMap.SetActive(true);
                break;
            default:
                mainCam.SetActive(true);
                npcManager.SetActive(true);
                gpUiManager.SetActive(true);
                gpManager.SetActive(true);

                character.transform.GetChild(1).gameObject.SetActive(true);

                // Levels 0 and 3 wait 9 seconds before robot controls replace jet controls; other
                // levels switch after a zero-second wait.
                if (GameConstants.currentLevel == 0 || GameConstants.currentLevel == 3)
                    StartCoroutine(CutsceneControls(9f));
                else
                    StartCoroutine(CutsceneControls(0f));

                break;
        }



    }

    IEnumerator JetSpeedControls()
    {
        // After 7 seconds, sets the FlightSystem speed on the character's first grandchild to 60.
        yield return new WaitForSeconds(7f);
        character.transform.GetChild(0).GetChild(0).gameObject.GetComponent<FlightSystem>().Speed = 60f;
    }


    void SetMm()
    {
        ConsoliAds.Instance.LogScreen(ConsoliAds.Instance.productName + " Back To Main Menu.");
        // gameJustStarted is false only on the first main-menu visit, which delays the banner by 5
        // seconds; later visits show it at once.
        if (GameConstants.gameJustStarted)
        {
            ConsoliGSSUtills.showBanner();
            ShowBackToHomeAd();
        } else
        {
            GameConstants.gameJustStarted = true;
            StartCoroutine(ShowBanner());
        }

        GameConstants.takeToMm = false;
        mainMenu.SetActive(true);
    }

    IEnumerator ShowBanner()
    {
        yield return new WaitForSeconds(5f);
        // Skipped if HideBanner ran on this instance during the wait.
        if (!bannerNotVisible)
            ConsoliGSSUtills.showBanner();
    }

    void HideBanner()
    {
        bannerNotVisible = true;
        ConsoliGSSUtills.hideBanner();
    }

    void ShowBackToHomeAd()
    {
      
    }

    IEnumerator CutsceneControls(float time)
    {
        // Swaps from jet to robot controls after the given delay.
        yield return new WaitForSeconds(time);
        robotControls.SetActive(true);
        jetControls.SetActive(false);
    }

    public void EnableJetTransformationBtn(bool status)
    {
        convertToJetButton.SetActive(status);
    }

    public void EnableRobotTransformationBtn(bool status)
    {
        convertToRobotButton.SetActive(status);
    }
}
