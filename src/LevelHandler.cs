/*
 * Sets up a gameplay level and sends its settings out through static events. On enable it places
 * either the truck or the submarine at its marker, turns on the controls and plays the matching
 * gameplay clip. SetGame reads the one-based Selected_level pref, activates the matching child
 * LevelModel, may run a timed show of two of its children, then sends the start position through
 * spawn. AddDelay sends the level type after two seconds, then the pick-up point and enemy count
 * from whatever levelModel holds at that time.
 */
using ConsoliDLL;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// This is the main script for Level Handling.
/// </summary>
public class LevelHandler : MonoBehaviour
{
    public TransformButtonsHandler _TransformButtonsHandler;

    #region Members
    /// <summary>
    /// Public, but SetGame replaces it with the LevelModel on the selected child;
    /// SetPickingPosition reads its picking point and criminal count.
    /// </summary>
    public LevelModel levelModel;

    public LevelModel robotBattleLevelModel;

    private int currentLevel;
    #endregion

    #region Delegates
    /// <summary>
    /// Every event here is static, so listeners subscribe on the class, and each raise below checks
    /// for null so it is skipped when nobody listens.
    /// </summary>
    public delegate void LevelType (int type);
    public static event LevelType SetLevelType;

    public delegate void LevelObjectiveText (string text);
    public static event LevelObjectiveText SetLevelObjectiveText;

    public delegate void RobotWeapons ();
    public static event RobotWeapons ShowWeaponary;

    public delegate void StartPosition (Transform startPoint);
    public static event StartPosition SetStartPosition;

    public delegate void PickingUpPosition (Transform pickPoint);
    public static event PickingUpPosition SetPickUpPosition;
    #endregion

    #region Variables
    private bool isShootingLevel;
    private bool isRescueLevel;
    private bool isDualLevel;

    private string objectiveText;

    private Transform startPosition;

    public GameObject jetMap;

    public GameObject Truck;
    public GameObject RCC_Cam;
    public GameObject Submarine;
    public GameObject Sub_Camera;
    public GameObject MapPreview;
    public GameObject Controls;
    public Transform TruckPosition;
    public Transform SubmarinePos;
    public bool TruckLevel;
    public bool SubmarinLevel;
    public AudioClip SubmarineGP;
    public AudioClip TruckGp;
    public AudioSource GPSound;

    private Transform pickUpPosition;

    public delegate void EnemiesToKill (int enemyToKill);
    public static event EnemiesToKill SetEnemiesToKill;

    private int criminalsToKill = 0;
    #endregion
    private void OnEnable()
    {
        // TruckLevel is checked first, so if both flags are set only the truck is used; the
        // vehicle is moved to its marker before SetActive so it appears there.
        if(TruckLevel)
        {
            Truck.transform.position = TruckPosition.position;
            Truck.transform.rotation = TruckPosition.rotation;
            Truck.SetActive(true);
            MapPreview.SetActive(true);
            RCC_Cam.SetActive(true);
            GPSound.clip = TruckGp;
        }
        else if(SubmarinLevel)
        {
            Submarine.transform.position = SubmarinePos.position;
            Submarine.transform.rotation = SubmarinePos.rotation;
            Submarine.SetActive(true);
            Sub_Camera.SetActive(true);
            GPSound.clip = SubmarineGP;
        }
        Controls.SetActive(true);
        GPSound.Play();
    }
    void Start ()
    {
    }
    private void Update()
    {
    }

    #region Set Game Play

    private IEnumerator StartGamePlay ()
    {
        // A zero wait still yields, so SetGame starts on a later frame rather than inside this
        // call.
        yield return new WaitForSeconds(0);

        StartCoroutine(SetGame());
    }

    private IEnumerator AddDelay ()
    {
        yield return new WaitForSeconds(2f);

        // The three checks are independent, so a level with several flags set raises SetLevelType
        // once per flag: 1 shooting, 2 rescue, 3 dual.
        if (SetLevelType != null)
        {
            if (isShootingLevel)
            {
                SetLevelType(1);
            }
            if (isRescueLevel)
            {
                SetLevelType(2);
            }
            if (isDualLevel)
            {
                // Dual type Level
                SetLevelType(3);
            }
        }
        int selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);
        selectedLevel_Prefs = 1;
        if (selectedLevel_Prefs <= GameConstants.TotalLevels)
        {
              // Runs after the type is raised, so listeners learn the level type before they get
              // positions or counts.
              SetPickingPosition();
        }
    }

    /// <summary>
    /// Rescue levels send only the pick-up point, shooting levels only the enemy count, and dual
    /// levels the pick-up point followed by the enemy count.
    /// </summary>
    private void SetPickingPosition ()
    {
        if (isRescueLevel)
        {
            pickUpPosition = levelModel.pickingPosition;
            if (SetPickUpPosition != null)
            {
                SetPickUpPosition(pickUpPosition);
            }
        }
        else if (isShootingLevel || isDualLevel)
        {
            criminalsToKill = levelModel.criminalCount;
            if (isDualLevel)
            {
                pickUpPosition = levelModel.pickingPosition;

                if (SetPickUpPosition != null)
                {
                    SetPickUpPosition(pickUpPosition);
                }
            }

            if (SetEnemiesToKill != null)
            {
                SetEnemiesToKill(criminalsToKill);
            }
        }
    }

    private IEnumerator SetGame ()
    {
        yield return new WaitForSeconds(0);

        if (isShootingLevel || isDualLevel)
        {
            if (ShowWeaponary != null)
            {
                ShowWeaponary();
            }
        }

        // Selected_level is one-based: a stored 3 selects child 2, the default 1 selects child 0,
        // and a value above the child count makes GetChild throw.
        currentLevel = PlayerPrefs.GetInt("Selected_level", 1) - 1;
        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        int crntLvl = GameConstants.currentLevel;
        levelModel.gameObject.SetActive(true);
        // For indexes 0 and 3, children 1 and 2 of the level are shown after one second and hidden
        // seven seconds later, so spawn starts about eight seconds after the model appears.
        if (crntLvl == 0 || crntLvl == 3)
        {
            yield return new WaitForSeconds(1f);
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(true);
            transform.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
            yield return new WaitForSeconds(7f);
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(currentLevel).GetChild(2).gameObject.SetActive(false);
        }
        // Started by name, so renaming spawn stops the start position from being sent without a
        // compile error.
        StartCoroutine("spawn");
    }
    #endregion

    /// <summary>
    /// jetMap is turned on even when nobody listens for the objective text.
    /// </summary>
    public void SetObjectiveText ()
    {
        if (SetLevelObjectiveText != null)
        {
            SetLevelObjectiveText(objectiveText);
        }
        jetMap.SetActive(true);
    }

    private void SpawnAtStartPosition ()
    {
        if (SetStartPosition != null)
        {
            SetStartPosition(startPosition);
        }
    }

    private IEnumerator spawn ()
    {
        yield return new WaitForSeconds(0);
        SpawnAtStartPosition();
    }

    public void EnableEnemySpawner (bool status)
    {
    }
}
