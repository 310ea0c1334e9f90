/*
 * Sets up the level selected in PlayerPrefs when this object is enabled and announces it through
 * static events. OnEnable copies the chosen child's LevelModel flags and positions and sets the
 * skybox. AddDelay then raises the level type and the pickup position or enemy count. SetGame
 * shows the weapons, activates the level, plays an intro for some levels and finally raises the
 * start position. Most events are raised only in this enable sequence, so listeners that subscribe
 * later miss them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZeeLevelHandler : MonoBehaviour {

    public TransformButtonsHandler _TransformButtonsHandler;
    /// <summary>
    /// levelModel is reassigned from the selected child on every enable.
    /// </summary>
    public LevelModel levelModel,robotBattleLevelModel;
    int currentLevel;
    public Material[] _skyboxes;
    bool isShootingLevel;
    bool isRescueLevel;
    bool isDualLevel;
    string objectiveText;
    Transform startPosition, pickUpPosition;

    public GameObject jetMap;
    int criminalsToKill;
    //delegates
    public delegate void LevelType(int type);
    public static event LevelType SetLevelType;

    public delegate void LevelObjectiveText(string text);
    public static event LevelObjectiveText SetLevelObjectiveText;

    public delegate void RobotWeapons();
    public static event RobotWeapons ShowWeaponary;

    public delegate void StartPosition(Transform startPoint);
    public static event StartPosition SetStartPosition;

    public delegate void PickingUpPosition(Transform pickPoint);
    public static event PickingUpPosition SetPickUpPosition;

    public delegate void EnemiesToKill(int enemyToKill);
    public static event EnemiesToKill SetEnemiesToKill;

    public GameObject Truck,RCC_Cam,Submarine,Sub_Camera,MapPreview,Controls;
    public Transform TruckPosition;
    public Transform SubmarinePos;
    public bool TruckLevel;
    public bool SubmarinLevel;
    public AudioClip SubmarineGP, TruckGp;
    public AudioSource GPSound;


    void OnEnable() {
        // SetGame reads the field as a child index, level 1 being child 0.
        int selectedLevel = PlayerPrefs.GetInt ("Selected_level", 1);
        currentLevel = selectedLevel - 1;
		// Selected_level must lie between 1 and the child count, because any other value makes
		// GetChild fail.
		levelModel=transform.GetChild(selectedLevel-1).GetComponent<LevelModel>();
		isShootingLevel = levelModel.isShootingLevel;
        isRescueLevel = levelModel.isRescueLevel;
        isDualLevel = levelModel.isDualLevel;
        startPosition = levelModel.startPosition;
        objectiveText = levelModel.objectiveText;
        StartCoroutine(AddDelay());
        StartCoroutine(StartGamePlay());
        // Alternates skyboxes: odd levels use _skyboxes[1] and even levels use _skyboxes[0], so
        // the array needs two entries.
        RenderSettings.skybox = _skyboxes[selectedLevel%2];
	}

	void Start () {

		
	}
	void Update () {

	
	}
	IEnumerator StartGamePlay(){
		yield return new WaitForSeconds (0);
		StartCoroutine(SetGame());
	}
    IEnumerator AddDelay() {

        // WaitForSeconds(0) still yields, so these events are raised after OnEnable returns rather
        // than inside it.
        yield return new WaitForSeconds(0);
        // The flags are checked independently. A model with several flags set raises SetLevelType
        // once per flag, in the order 1, 2, 3.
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
                SetLevelType(3);
            }
        }
        int selectedLevel = PlayerPrefs.GetInt("Selected_level", 1);
        if (selectedLevel <= GameConstants.TotalLevels) {
            Debug.LogError("Levels added");
            SetPickingPosition();
        }
    }
    /// <summary>
    /// Rescue levels send only a pickup point, shooting levels send only the enemy count, and dual
    /// levels send both. When the rescue flag is set, it wins over the others.
    /// </summary>
    void SetPickingPosition() {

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
            Debug.LogError("criminalsToKill.."+criminalsToKill);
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
	IEnumerator SetGame()
	{
		yield return new WaitForSeconds (0);
        if (isShootingLevel || isDualLevel) {

            if (ShowWeaponary != null) {

                ShowWeaponary();
            }
        }

      
        // Uses the field set in OnEnable, while the intro branch below tests
        // GameConstants.currentLevel instead.
        levelModel = transform.GetChild(currentLevel).GetComponent<LevelModel>();
        int crntLvl = GameConstants.currentLevel;
        levelModel.gameObject.SetActive(true);
        // For game level 0 or 3, children 1 and 2 of the level object are shown from 1 s to 8 s,
        // which delays the spawn by those 8 s.
        if (crntLvl == 0||crntLvl==3)
        {

            yield return new WaitForSeconds(1);
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(true);
            
          
            transform.GetChild(currentLevel).GetChild(2).gameObject.SetActive(true);
         
            yield return new WaitForSeconds(7);
          
            transform.GetChild(currentLevel).GetChild(1).gameObject.SetActive(false);
            transform.GetChild(currentLevel).GetChild(2).gameObject.SetActive(false);

        }


        // The coroutine is started by name, so renaming spawn breaks this call.
        StartCoroutine ("spawn");
	}
    /// <summary>
    /// Can be called at any time to resend the objective text copied in OnEnable.
    /// </summary>
    public void SetObjectiveText() {
        if (SetLevelObjectiveText != null) {
            SetLevelObjectiveText(objectiveText);
        }
    }
	void SpawnAtStartPosition(){
        if (SetStartPosition != null)
        {
            SetStartPosition(startPosition);
        }
    }

	IEnumerator spawn(){
		yield return new WaitForSeconds (0);
        SpawnAtStartPosition();
            
	}
	public void EnableEnemySpawner(bool status){
		// Does nothing unless the model is a flying level with an underwater enemy list. Each
		// entry in that list is set active or inactive to match status.
		if (levelModel._underWaterEnemies != null && levelModel.isFlyingLevel) {
			foreach (GameObject enemy in levelModel._underWaterEnemies) {
                enemy.SetActive(status);
				
			}
		}
	}
}
