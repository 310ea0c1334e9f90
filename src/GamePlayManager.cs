/*
 * Runs one gameplay scene by subscribing to static events raised by UI, level, enemy and player
 * scripts, and turning each event into calls on the hero controller, the weapon handlers, the UI
 * manager or the scene loader. Awake stores the first instance in a static field and caches
 * components from myPlayer and playerCam, so those two objects must be assigned in the scene.
 * OnEnable and OnDisable add and remove the same set of handlers. The kill count, the kill target
 * and the level type are kept here; they feed the UI enemy bar, and EnemyKilled uses them to
 * decide when the level is complete. A jet section swaps between the robot player and a jet
 * object: it shows a transition object for timeToTransform seconds, then places the destination
 * object there and switches the controls and the minimap target.
 */
using DG.Tweening;
using UnityEngine.PostProcessing;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Scene-wide coordinator that other scripts reach either through static events or through the
/// static instance field.
/// </summary>
public class GamePlayManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake that finds it null; later instances leave it unchanged.
    /// EnemyDied depends on it being non-null.
    /// </summary>
    public static GamePlayManager instance = null;
    public GameObject[] _flyingEnemies;
    public int _flyingEnemieArrayIndex;
    /// <summary>
    /// This field and the two below are fetched from myPlayer in Awake. Every handler that touches
    /// the hero goes through them.
    /// </summary>
    HeroCamera playerCamera;
    HeroCtrl playerController;
    HeroControllerExtension playerControllerExtension;
    public GameObject myPlayer;
    public GameObject playerCam;
    /// <summary>
    /// ShakeCamera taken from playerCam; only OnLandingEffect uses it.
    /// </summary>
    ShakeCamera camObj;
    public GameObject dustParticles;
    public MiniGun_FireScript_Handler miniGunFireHandler;
    public MiniGun_FireScript_Handler miniGunFireHandler2;
    public LauncherMechanics_Handler rocketLauncherHandler;
    public GpUiManager gpUiManager;
    public PersonSwitchingHandler personSwitchingHandler;
    public ZeeLevelHandler levelHandler;
    /// <summary>
    /// Null until SetPickUpPosition receives a transform. OnPickingPosition reads it without
    /// checking, so a picking event must come after that assignment.
    /// </summary>
    Transform pickingUpPosition;

    /// <summary>
    /// Target count set by SetEnemiesToKill. It is compared with enemiesKilledSoFar by equality,
    /// and the pair is shown on the UI as "killed/total".
    /// </summary>
    int totalEnemiesToKill;
    int enemiesKilledSoFar;
    /// <summary>
    /// Level type from ZeeLevelHandler. A value of 3 stops EnemyKilled from completing the level
    /// when the kill target is reached.
    /// </summary>
    int currentLevelType;
    /// <summary>
    /// Indexed by GameConstants.currentRobot, so each texture array needs an entry for every robot
    /// index. The hat array also supplies the wings, and the body array also supplies the
    /// transformation material.
    /// </summary>
    public Texture[] robotBodyTexture;
    public Texture[] robotHatTexture;
    public Material robotHat;
    public Material robotBody;

    public Material wings;
    public Material transformationMat;

    public GameObject jet;
    public GameObject jetcam;
    public GameObject jetToRobot;
    public GameObject robotToJet;
    public GameObject jetControls;
    public GameObject enemySpawner;
    public GameObject jetButton;
    public GameObject robotButton;
    public GameObject jetParent;

    public AudioSource robotConversionSound;
    Animation jetToRobotAnim;
    Animation robotToJetAnim;

    public GameObject boostButton;
    public AudioSource boostSound;
    public GameObject map;

    /// <summary>
    /// Seconds the transition object stays visible before the destination robot or jet is
    /// activated. A value of 0 still defers activation to a later frame, because the coroutines
    /// wait on WaitForSeconds.
    /// </summary>
    public float timeToTransform = 0f;
    public GameObject robotDeathScene;
    public GameObject flareParticles;



    public GameManager _GameManager;

    /// <summary>
    /// Its m_Target is switched to the jet or to the player at the end of each conversion.
    /// </summary>
    public bl_MiniMap _miniMap;
    /// <summary>
    /// Used as the robot's placement by ActivateSubmarineRobot, instead of the transition object's
    /// transform.
    /// </summary>
    public Transform _playerTransformAfterTransformation;
    /// <summary>
    /// This object and the two below are audio holders that are switched on and off as GameObjects.
    /// </summary>
    public GameObject GP_sound;
    public GameObject LevelFailSound;
    public GameObject LevelCompleteSound;
    /// <summary>
    /// The events are static, so they keep a reference to this instance. OnDisable must remove
    /// every handler added here, or a disabled or destroyed manager would keep receiving calls.
    /// </summary>
    private void OnEnable()
    {
        ZeeLevelHandler.SetPickUpPosition += SetPickUpPosition;
        ZeeLevelHandler.SetLevelType += SetLevelType;
        ZeeLevelHandler.SetLevelObjectiveText += SetLevelObjectiveText;
        ZeeLevelHandler.ShowWeaponary += ShowWeaponary;
        ZeeLevelHandler.SetStartPosition += SetStartPosition;
        ZeeLevelHandler.SetEnemiesToKill += SetEnemiesToKill;
        RobotBattleHandler.SetEnemiesToKill += SetEnemiesToKill;
        RobotBattleHandler.ShowLevelObjective += ShowLevelObjective;

        GpUiManager.OnFlyPressed += OnFlyPressed;
        GpUiManager.OnFirePressed += OnFirePressed;
        GpUiManager.OnEquipWeaponPressed += OnEquipWeaponPressed;
        GpUiManager.OnRocketFirePressed += OnRocketFirePressed;
        GpUiManager.OnPickUpPressed += OnPickUpPressed;
        GpUiManager.DisableJoyStick += DisableJoyStick;
        GpUiManager.StopRobotFlying += StopRobotFlying;
        GpUiManager.ShowWarning += ShowWarning;
        GpUiManager.CancelWarning += CancelWarning;
        GpUiManager.OnRobotDied += OnRobotDied;

        // Failures from the transform button go to the same LevelFailed path used elsewhere.
        TransformButtonHandler.LevelFailedHandler += LevelFailed;
        LauncherMechanics_Handler.SetRocketButton += SetRocketButton;

        HeroControllerExtension.NormalizedHealthLeft += NormalizedHealthLeft;
        HeroControllerExtension.HasPickedUpPerson += HasPickedUpPerson;
        HeroControllerExtension.SwitchPersons += SwitchPersons;
        HeroControllerExtension.OnLandingEffect += OnLandingEffect;
        NPCAttack.ConsumePlayerHealth += ConsumePlayerHealth;
        MiniGun_FireScript_Handler.GunBulletsFired += GunBulletsFired;
        MiniGun_FireScript_Handler.SetYAxis += SetYAxis;
        HomingMissile_Launcher.RocketFired += RocketFired;
        ObjectiveDialogueHandler.ShowControls += ShowControls;

        PickUpHandler.OnPickingPosition += OnPickingPosition;

        AccidentHandler.ShowLevelObjective += ShowLevelObjective;

        HiestHandler.ShowLevelObjective += ShowLevelObjective;

        petrolPumpBlastHandler.ShowLevelObjective += ShowLevelObjective;
        PersonHitHandler.ShowLevelObjective += ShowLevelObjective;
        AmbulanceHandler.ShowLevelObjective += ShowLevelObjective;
        RoofTopFireHandler.ShowLevelObjective += ShowLevelObjective;
        // Two different sources can complete a level; both go through LevelCompleteHandler.
        FinalSpotHandler.LevelCompleteHandler += LevelCompleteHandler;
        TutorialButtonsHandler.LevelCompleteHandler += LevelCompleteHandler;
        TriosLevelHandler.ShowLevelObjective += ShowLevelObjective;

        // Ordinary enemies and yachts both increase the same kill counter.
        CharacterDamage.EnemyKilled += EnemyKilled;
        YachtController.EnemyKilled += EnemyKilled;
        LevelEndHandler.OnNextPressed += OnNextPressed;
        LevelEndHandler.OnRestartPressed += OnRestartPressed;
        LevelEndHandler.OnHomePressed += OnHomePressed;
        HeroCtrl.RobotFlyingStopped += RobotFlyingStopped;
        PauseHandler.ShowGameControls += ShowControls;
        PauseHandler.OnRestartPressed += OnRestartPressed;
        PauseHandler.OnHomePressed += OnHomePressed;
        // The tutorial's completion goes to TutuorialEnd, not to LevelCompleteHandler, so it does
        // not swap sounds or show the normal completion dialogue.
        TutorialHandler.LevelCompleteHandler += TutuorialEnd;
        TutorialHandler.DisableJoyStick += DisableJoyStick;

        TriosLevelHandler.OnExitPickingPosition += OnExitPickingPosition;
        TriosLevelHandler.SetPickUpPosition += SetPickUpPosition;

        ///Dropping Scene Data

        DropPerson.OnDropingPosition += OnDropingPosition;
        ///Jet Scene Data
        GpUiManager.OnSwitchToRobotMode += ConverToSubmarineRobot;
        // The UI mode buttons are bound to the submarine variants. ConverToRobot and ConverToJet
        // are public but are not subscribed here.
        GpUiManager.OnSwitchTojetMode += ConverToSubmarine;
        GpUiManager.OnBoost += BoostActive;
        GpUiManager.OnBoostDeactive += BoostDeActive;
         
    }
    
    /// <summary>
    /// Mirrors OnEnable one handler at a time. Any event added there must also be removed here.
    /// </summary>
    private void OnDisable()
    {

        GpUiManager.OnFlyPressed -= OnFlyPressed;
        GpUiManager.OnFirePressed -= OnFirePressed;
        GpUiManager.OnEquipWeaponPressed -= OnEquipWeaponPressed;
        GpUiManager.OnRocketFirePressed -= OnRocketFirePressed;
        GpUiManager.OnPickUpPressed -= OnPickUpPressed;
        GpUiManager.DisableJoyStick -= DisableJoyStick;
        GpUiManager.StopRobotFlying -= StopRobotFlying;
        GpUiManager.CancelWarning -= CancelWarning;
        GpUiManager.ShowWarning -= ShowWarning;
        GpUiManager.OnRobotDied -= OnRobotDied;

        TransformButtonHandler.LevelFailedHandler -= LevelFailed;
        LauncherMechanics_Handler.SetRocketButton -= SetRocketButton;

        HeroControllerExtension.NormalizedHealthLeft -= NormalizedHealthLeft;
        HeroControllerExtension.HasPickedUpPerson -= HasPickedUpPerson;
        HeroControllerExtension.SwitchPersons -= SwitchPersons;
        HeroControllerExtension.OnLandingEffect -= OnLandingEffect;
        NPCAttack.ConsumePlayerHealth -= ConsumePlayerHealth;
        MiniGun_FireScript_Handler.GunBulletsFired -= GunBulletsFired;
        MiniGun_FireScript_Handler.SetYAxis -= SetYAxis;
        HomingMissile_Launcher.RocketFired -= RocketFired;
        ZeeLevelHandler.SetLevelType -= SetLevelType;
        ZeeLevelHandler.SetLevelObjectiveText -= SetLevelObjectiveText;
        ZeeLevelHandler.ShowWeaponary -= ShowWeaponary;
        ZeeLevelHandler.SetStartPosition -= SetStartPosition;
        ZeeLevelHandler.SetPickUpPosition -= SetPickUpPosition;
        ZeeLevelHandler.SetEnemiesToKill -= SetEnemiesToKill;
        ObjectiveDialogueHandler.ShowControls -= ShowControls;
        PickUpHandler.OnPickingPosition -= OnPickingPosition;
        AccidentHandler.ShowLevelObjective -= ShowLevelObjective;

        HiestHandler.ShowLevelObjective -= ShowLevelObjective;

        petrolPumpBlastHandler.ShowLevelObjective -= ShowLevelObjective;
        PersonHitHandler.ShowLevelObjective -= ShowLevelObjective;
        AmbulanceHandler.ShowLevelObjective -= ShowLevelObjective;
        RoofTopFireHandler.ShowLevelObjective -= ShowLevelObjective;
        TutorialButtonsHandler.LevelCompleteHandler -= LevelCompleteHandler;
        FinalSpotHandler.LevelCompleteHandler -= LevelCompleteHandler;
        TriosLevelHandler.ShowLevelObjective -= ShowLevelObjective;

        CharacterDamage.EnemyKilled -= EnemyKilled;
        YachtController.EnemyKilled -= EnemyKilled;
        LevelEndHandler.OnNextPressed -= OnNextPressed;
        LevelEndHandler.OnRestartPressed -= OnRestartPressed;
        LevelEndHandler.OnHomePressed -= OnHomePressed;
        HeroCtrl.RobotFlyingStopped -= RobotFlyingStopped;
        PauseHandler.OnHomePressed -= OnHomePressed;
        PauseHandler.ShowGameControls -= ShowControls;
        PauseHandler.OnRestartPressed -= OnRestartPressed;
        TutorialHandler.LevelCompleteHandler -= TutuorialEnd;
        TutorialHandler.DisableJoyStick -= DisableJoyStick;
        TriosLevelHandler.OnExitPickingPosition -= OnExitPickingPosition;
        TriosLevelHandler.SetPickUpPosition -= SetPickUpPosition;
        DropPerson.OnDropingPosition -= OnDropingPosition;
        RobotBattleHandler.SetEnemiesToKill -= SetEnemiesToKill;
        RobotBattleHandler.ShowLevelObjective -= ShowLevelObjective;


        GpUiManager.OnSwitchToRobotMode -= ConverToSubmarineRobot;
        GpUiManager.OnSwitchTojetMode -= ConverToSubmarine;
        GpUiManager.OnBoost -= BoostActive;
        GpUiManager.OnBoostDeactive -= BoostDeActive;

    }
    /// <summary>
    /// GetComponent runs here, before any Start, so handlers called early by other scripts already
    /// have the hero references. SetTexture applies the selected robot skin right away.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        playerController = myPlayer.GetComponent<HeroCtrl>();
        playerControllerExtension = myPlayer.GetComponent<HeroControllerExtension>();
        playerCamera = myPlayer.GetComponent<HeroCamera>();
        camObj = playerCam.GetComponent<ShakeCamera>();
        SetTexture();
    }
    /// <summary>
    /// The first enemy bar update shows "0/0" until a SetEnemiesToKill event arrives. The two
    /// animations are cached only when robotToJet is assigned; jetToRobot is then assumed to be
    /// present too.
    /// </summary>
    void Start()
    {
        StartCoroutine(UpdateEnemyBar(0));
        if (robotToJet)
        {
            robotToJetAnim = robotToJet.GetComponent<Animation>();
            jetToRobotAnim = jetToRobot.GetComponent<Animation>();
        }
        // A stored tutorial status of 1 turns on the enemy spawner at scene start. Otherwise
        // EnemyKilled may turn it on later.
        if (PlayerPrefs.GetInt("flyingTutorialStatus") == 1)
        {
            levelHandler.EnableEnemySpawner(true);
        }
        ShowLevelObjective();
    }

    void OnRobotDied()
    {
        StartCoroutine(ManageDeathScene());

    }
    /// <summary>
    /// Resets the kill count to 0 fifteen seconds after it is started.
    /// </summary>
    IEnumerator EnemyCounterReset()
    {
        yield return new WaitForSeconds(15);
        enemiesKilledSoFar = 0;
    }
    void LevelFailed()
    {
        LevelFailSound.SetActive(true);
        gpUiManager.ShowLevelFailDialogue();
    }
    /// <summary>
    /// Each zero-second wait still yields at least one frame. After that it stops the warning beep
    /// and shows the fail dialogue.
    /// </summary>
    IEnumerator ManageDeathScene()
    {
        
        yield return new WaitForSeconds(0);
        yield return new WaitForSeconds(0);
        StartCoroutine(  OffBeepSound(0));
        gpUiManager.ShowLevelFailDialogue();

    }
    /// <summary>
    /// The static flag stops repeated warnings from stacking extra beeps or loops. The coroutine is
    /// started by name so that CancelWarning can stop it by name.
    /// </summary>
    void ShowWarning()
    {
       
            if (!GameConstants.isShowingWarning)
            {
                GameConstants.isShowingWarning = true;
                SoundManager.instance.PlayWarningBeepSound(true);
                StartCoroutine("DisplayWarning");

            }
        
    }
    /// <summary>
    /// Clears the flag, stops the beep and the named loop, then reapplies the robot textures
    /// through SetTexture.
    /// </summary>
    void CancelWarning()
    {
        GameConstants.isShowingWarning = false;
        SoundManager.instance.PlayWarningBeepSound(false);
        StopCoroutine("DisplayWarning");
        SetTexture();
    }
    /// <summary>
    /// While the flag stays set, it waits 1.5 seconds in total and then starts a new copy of itself
    /// by name. The loop ends at the first check that finds the flag cleared, or when StopCoroutine
    /// stops it by name.
    /// </summary>
    IEnumerator DisplayWarning()
    {
        if (GameConstants.isShowingWarning)
        {
            yield return new WaitForSeconds(0.75f);
            yield return new WaitForSeconds(0.75f);
            StartCoroutine("DisplayWarning");
        }
    }
    IEnumerator OffBeepSound(float time)
    {
        yield return new WaitForSeconds(time);
        SoundManager.instance.PlayWarningBeepSound(false);

    }
    /// <summary>
    /// Only robotHat is checked. When it is assigned, the other three materials and both texture
    /// arrays must be assigned as well.
    /// </summary>
    void SetTexture()
    {
        if (robotHat)
        {
            robotHat.mainTexture = robotHatTexture[GameConstants.currentRobot];
            robotBody.mainTexture = robotBodyTexture[GameConstants.currentRobot];
            wings.mainTexture = robotHatTexture[GameConstants.currentRobot];
            transformationMat.mainTexture = robotBodyTexture[GameConstants.currentRobot];
        }
    }
    /// <summary>
    /// Toggles flight based on the controller's current state. The UI is then given the state read
    /// again after the call. Example: when not flying, StartFlying runs and SetFlying receives the
    /// new state.
    /// </summary>
    void OnFlyPressed()
    {
        if (!playerController.PlayerState())
        {
            playerController.StartFlying();
            SetFlying(playerController.PlayerState());
        }
        else
        {
            playerController.StopFlying();
            SetFlying(playerController.PlayerState());
        }

    }

    /// <summary>
    /// After 0.1 seconds it flips doFly and sends the resulting flight state to the UI.
    /// </summary>
    IEnumerator flyHandler()
    {
        yield return new WaitForSeconds(0.1f);
        playerController.doFly = !playerController.doFly;
        SetFlying(playerController.PlayerState());
    }
    /// <summary>
    /// Limits the hero camera's vertical angle to the range sent by the minigun script.
    /// </summary>
    void SetYAxis(int minY, int maxY)
    {
        playerCamera.minAngleY = minY;
        playerCamera.maxAngleY = maxY;
    }
    /// <summary>
    /// Both miniguns always get the same button state, so they fire and stop together.
    /// </summary>
    void OnFirePressed(bool check)
    {
        miniGunFireHandler.fireButton_State(check);
        miniGunFireHandler2.fireButton_State(check);

    }
    void OnPickUpPressed()
    {
        playerController.PickUpPerson();
    }
    /// <summary>
    /// Gives doCombat a short pulse: it is flipped now and flipped back 0.1 seconds later by
    /// equipWeaponHandler. Example: false becomes true, then false again.
    /// </summary>
    void OnEquipWeaponPressed()
    {
        playerController.doCombat = !playerController.doCombat;
        StartCoroutine("equipWeaponHandler");
    }
    IEnumerator equipWeaponHandler()
    {
        yield return new WaitForSeconds(0.1f);
        playerController.doCombat = !playerController.doCombat;
    }
    void OnRocketFirePressed()
    {
        rocketLauncherHandler.rocketLauncher_Clicked();
    }
    void SetRocketButton(bool check)
    {
        gpUiManager.setRocketLauncherButton(check);
    }
    /// <summary>
    /// Damage from an NPC attack is applied through the controller extension, not through HeroCtrl.
    /// </summary>
    void ConsumePlayerHealth(float damage)
    {
        playerControllerExtension.ApplyDamage(damage);
    }

    void NormalizedHealthLeft(float healthLeft)
    {
        gpUiManager.UpdateHealthBar(healthLeft);
    }
    /// <summary>
    /// The submarine's normalized health goes straight to the health bar.
    /// </summary>
    public void ConsumeSubmarineHealth(float healthLeft)
    {
        // Logs at error level every time before forwarding the value.
        Debug.LogError("ConsumeSubmarineHealth......SubmarineSubmarineSubmarine");
        NormalizedHealthLeft (healthLeft); 
       
    }
    /// <summary>
    /// The enemy must have a CharacterDamage component. The integer Random.Range excludes its upper
    /// bound, so each hit deals 3 to 7 damage, with the player's transform passed as the source.
    /// </summary>
    void GunBulletsFired(GameObject enemy)
    {
        Debug.Log("apply dimage GP ");
        enemy.GetComponent<CharacterDamage>().ApplyDamage(Random.Range(3, 8), Vector3.zero,
                                  Vector3.zero,
                                  myPlayer.transform,
                                  true);
    }
    /// <summary>
    /// Destroys the missile through its own method before applying a fixed 500 damage to the enemy
    /// it hit.
    /// </summary>
    void RocketFired(GameObject enemy, HomingMissile_Launcher referenceObject)
    {
        referenceObject.DestroyGameobject();
        enemy.GetComponent<CharacterDamage>().ApplyDamage(500, Vector3.zero,
                                  Vector3.zero,
                                  myPlayer.transform,
                                  true);
    }

    void SetLevelType(int type)
    {
        currentLevelType = type;
        gpUiManager.SetLevelType(type);
    }
    void SetLevelObjectiveText(string objectiveText)
    {
        gpUiManager.ShowObjectiveDialogue(objectiveText);
    }
    void ShowControls(GameObject dialogueReference)
    {
        GP_sound.SetActive(true);
        LevelCompleteSound.SetActive(false);
        gpUiManager.ShowControls(dialogueReference);

    }
    void ShowWeaponary()
    {
        playerControllerExtension.ShowWeaponary();
    }
    /// <summary>
    /// Levels 1 and 2 place the jet at the start transform; every other level places the robot
    /// player.
    /// </summary>
    void SetStartPosition(Transform startPosition)
    {
        int level = GameConstants.currentLevel;
        if (level == 1 || level == 2)
        {
            jet.transform.position = startPosition.position;
            jet.transform.rotation = startPosition.rotation;
        }
        else
        {
            myPlayer.transform.position = startPosition.position;
            myPlayer.transform.rotation = startPosition.rotation;
        }
    }
    void SetPickUpPosition(Transform pickingPosition)
    {
        pickingUpPosition = pickingPosition;
    }
    /// <summary>
    /// Shows the pick-up UI, snaps the player to the stored picking transform, then updates the
    /// flight UI.
    /// </summary>
    void OnPickingPosition()
    {
        gpUiManager.ManagePickUp();
        myPlayer.transform.position = pickingUpPosition.position;
        myPlayer.transform.rotation = pickingUpPosition.rotation;
        SetFlying(playerController.PlayerState());
    }
    void OnDropingPosition()
    {

    }
    void HasPickedUpPerson()
    {
        gpUiManager.HasPickedUp();
    }
    void SwitchPersons()
    {
        personSwitchingHandler.SwitchPersons();
    }

    /// <summary>
    /// Zeroes both input axes so the hero stops responding to the last joystick input.
    /// </summary>
    void DisableJoyStick()
    {
        playerController.h = 0;
        playerController.v = 0;
    }
    /// <summary>
    /// Many level scripts send their objective events here, and all of them end in the same
    /// objective text request.
    /// </summary>
    void ShowLevelObjective()
    {
        levelHandler.SetObjectiveText();

    }
    /// <summary>
    /// Turns on the completion sound and turns off gameplay audio before showing the dialogue.
    /// EnemyKilled calls it through Invoke by name, so renaming it breaks that call.
    /// </summary>
    void LevelCompleteHandler()
    {
        LevelCompleteSound.SetActive(true);
        GP_sound.SetActive(false);
        gpUiManager.ShowLevelCompleteDialogue();
    }
    void TutuorialEnd()
    {
        gpUiManager.TutuorialEnd();
    }
    /// <summary>
    /// Sets a new target but keeps the current kill count, then refreshes the bar with both values.
    /// </summary>
    void SetEnemiesToKill(int enemyCount)
    {
        totalEnemiesToKill = enemyCount;

        StartCoroutine(UpdateEnemyBar(0));


    }
    /// <summary>
    /// Increases the count and branches on the stored selected level. Within TotalLevels, reaching
    /// exactly the target completes the level after 2 seconds, unless the level type is 3.
    /// Otherwise, on a flying level with tutorial status 0, reaching criminalCountOnGround kills
    /// turns on the spawner.
    /// </summary>
    public void EnemyKilled()
    {
        Debug.Log("EnemyKilled");
        enemiesKilledSoFar++;
        int selectedLevel = PlayerPrefs.GetInt("Selected_level", 1);
        if (selectedLevel <= GameConstants.TotalLevels)
        {
            StartCoroutine(UpdateEnemyBar(0));
            if (enemiesKilledSoFar == totalEnemiesToKill)
            {
                if (currentLevelType != 3)
                {
                    Invoke("LevelCompleteHandler", 2);
                }

            }
            else
            {
                if (PlayerPrefs.GetInt("flyingTutorialStatus") == 0 && levelHandler.levelModel.isFlyingLevel && enemiesKilledSoFar == levelHandler.levelModel.criminalCountOnGround)
                {

                    PlayerPrefs.Save();
                    levelHandler.EnableEnemySpawner(true);
                }
            }

        }
        else
        {
            // Beyond TotalLevels, each time the target is reached the count starts over and health
            // is added. Example: on level 5 the player gains 10 and then another 10, 20 in total;
            // on level 17 the early return stops after the first 10.
            if (enemiesKilledSoFar == totalEnemiesToKill)
            {
                enemiesKilledSoFar = 0;
                playerControllerExtension.AddHealth(10);
                if (GameConstants.currentLevel == 17)
                {
                    return;
                }
                playerControllerExtension.AddHealth(10);
            }
           

        }
    }
    /// <summary>
    /// Formats the counters as text for the UI. Example: 3 kills of 10 shows "3/10".
    /// </summary>
    IEnumerator UpdateEnemyBar(float wait)
    {
        yield return new WaitForSeconds(wait);
        gpUiManager.UpdateEnemyBar(enemiesKilledSoFar.ToString() + "/" + totalEnemiesToKill.ToString());
    }
    /// <summary>
    /// Before the last level, both level numbers go up by one and gameplay reloads through
    /// the StatHandler scene. After the last level, the game goes back to the menu through that
    /// same scene.
    /// </summary>
    void OnNextPressed()
    {

        // When the key is missing, level 1 is assumed. The comparison with TotalLevels chooses
        // between moving on and returning to the menu.
        int selectedLevel = PlayerPrefs.GetInt("Selected_level", 1);

        if (selectedLevel < GameConstants.TotalLevels)
        {
            PlayerPrefs.SetInt("Selected_level", selectedLevel + 1);
            GameConstants.currentLevel++;
            GameConstants.current_State = GameConstants.GamePlay;
            SceneManager.LoadSceneAsync(GameConstants.StatHandler);
        }
        else

        {
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            GameConstants.current_State = GameConstants.Menu;
            SceneManager.LoadSceneAsync(GameConstants.StatHandler);
            
        }

    }

    /// <summary>
    /// Loads synchronously, unlike the next-level and restart paths, which use LoadSceneAsync. All
    /// three set current_State before loading StatHandler.
    /// </summary>
    void OnHomePressed()
    {
        GameConstants.current_State = GameConstants.Menu;
        SceneManager.LoadScene(GameConstants.StatHandler);
    }
    void OnRestartPressed()
    {
        GameConstants.current_State = GameConstants.GamePlay;
        SceneManager.LoadSceneAsync(GameConstants.StatHandler);
    }
    void StopRobotFlying()
    {
        playerController.StopFlying();
    }
    void SetFlying(bool value)
    {
        gpUiManager.SetFlying(value);
    }
    void SetGamePaused(bool value)
    {
        gpUiManager.SetGamePaused(value);
    }
    /// <summary>
    /// Keeps the UI flight indicator in step when the controller stops flying on its own.
    /// </summary>
    void RobotFlyingStopped()
    {
        SetFlying(playerController.PlayerState());
    }
    /// <summary>
    /// Hides the carried person and returns the controller to normal mode when the player leaves a
    /// picking spot.
    /// </summary>
    void OnExitPickingPosition()
    {
        personSwitchingHandler.HidePersonInHand();
        playerController.GotoNormalMode();
    }
    /// <summary>
    /// Shows dust for 0.5 seconds and triggers a camera shake at intensity 0.2.
    /// </summary>
    void OnLandingEffect()
    {
        dustParticles.SetActive(true);
        camObj.shakeIntensity = 0.2f;
        camObj.DoShake();
        StartCoroutine(HideParticles());
    }
    IEnumerator HideParticles()
    {
        yield return new WaitForSeconds(0.5f);
        dustParticles.SetActive(false);
    }

    /// <summary>
    /// Static entry point for callers without a reference. It throws if no instance has been
    /// registered.
    /// </summary>
    public static void EnemyDied()
    {
        instance.EnemyKilled();
    }
    #region "Jet Data"
    /// <summary>
    /// Slows the jet, places the jet-to-robot object at the jet's local position raised by 1, and
    /// plays its animation at double speed. It hides the jet and its camera, then lets
    /// ActivateRobot bring in the player after the delay.
    /// </summary>
    public void ConverToRobot()
    {
        jet.GetComponent<FlightSystem>().Speed = 5;
        robotButton.SetActive(false);
        robotConversionSound.Play();
        gpUiManager.JetControlsHide();
        jetToRobot.transform.localPosition = jet.transform.localPosition;
        jetToRobot.transform.localRotation = jet.transform.localRotation;
        jetToRobot.transform.localPosition = new Vector3(jetToRobot.transform.localPosition.x, jetToRobot.transform.localPosition.y + 1, jetToRobot.transform.localPosition.z);
        jetToRobot.SetActive(true);
        jetToRobotAnim["TransferToRobot"].speed = 2;
        jetToRobotAnim.Play("TransferToRobot");
        jet.SetActive(false);
        jetcam.SetActive(false);
        StartCoroutine(ActivateRobot());

    }
    /// <summary>
    /// Keeps the transition's yaw and roll but sets pitch to zero, so the robot stands upright. The
    /// jet button comes back only 2 seconds after the robot controls appear, and the minimap
    /// retargets at the same moment.
    /// </summary>
    IEnumerator ActivateRobot()
    {
        yield return new WaitForSeconds(timeToTransform);
        myPlayer.transform.localPosition = jetToRobot.transform.localPosition;
        myPlayer.transform.localRotation = jetToRobot.transform.localRotation;
        myPlayer.transform.localRotation = Quaternion.Euler(0, myPlayer.transform.localRotation.eulerAngles.y, myPlayer.transform.localRotation.eulerAngles.z);
        playerCam.SetActive(true);
        myPlayer.SetActive(true);
        jetToRobot.SetActive(false);
        gpUiManager.RobotControlsActive();
        yield return new WaitForSeconds(2f);
        jetButton.SetActive(true);
        _miniMap.m_Target = myPlayer;

    }
    /// <summary>
    /// Same swap as ConverToRobot, but without the speed change, the sound or the animation.
    /// </summary>
    public void ConverToSubmarineRobot()
    {
        robotButton.SetActive(false);
        gpUiManager.JetControlsHide();
        jetToRobot.transform.localPosition = jet.transform.localPosition;
        jetToRobot.transform.localRotation = jet.transform.localRotation;
        jetToRobot.transform.localPosition = new Vector3(jetToRobot.transform.localPosition.x, jetToRobot.transform.localPosition.y + 1, jetToRobot.transform.localPosition.z);
        jetToRobot.SetActive(true);
        jet.SetActive(false);
        jetcam.SetActive(false);
        StartCoroutine(ActivateSubmarineRobot());

    }
    /// <summary>
    /// Places the robot from _playerTransformAfterTransformation, with pitch set to zero, rather
    /// than from the transition object.
    /// </summary>
    IEnumerator ActivateSubmarineRobot()
    {
        yield return new WaitForSeconds(timeToTransform);
        myPlayer.transform.localPosition = _playerTransformAfterTransformation.localPosition;
        myPlayer.transform.localRotation = _playerTransformAfterTransformation.localRotation;
        myPlayer.transform.localRotation = Quaternion.Euler(0, myPlayer.transform.localRotation.eulerAngles.y, myPlayer.transform.localRotation.eulerAngles.z);
        playerCam.SetActive(true);
        myPlayer.SetActive(true);
        jetToRobot.SetActive(false);
        gpUiManager.RobotControlsActive();
        yield return new WaitForSeconds(2f);
        _miniMap.m_Target = myPlayer;

    }
    /// <summary>
    /// Activates jetParent first, because a jet under an inactive parent stays inactive in the
    /// hierarchy. The transition object is raised 10 units above the robot, then animated at double
    /// speed while the robot and its camera are hidden.
    /// </summary>
    public void ConverToJet()
    {
        jetParent.SetActive(true);
        jetButton.SetActive(false);
        robotToJet.transform.localPosition = myPlayer.transform.localPosition;
        robotToJet.transform.localRotation = myPlayer.transform.localRotation;
        gpUiManager.RobotControlsHide();
        robotToJet.transform.localPosition = new Vector3(robotToJet.transform.localPosition.x, robotToJet.transform.localPosition.y + 10, robotToJet.transform.localPosition.z);
        jet.GetComponent<FlightSystem>().Speed = 5;
        robotConversionSound.Play();
        robotToJet.SetActive(true);
        robotToJetAnim["TransferToJet"].speed = 2;
        robotToJetAnim.Play("TransferToJet");
        myPlayer.SetActive(false);
        playerCam.SetActive(false);
        StartCoroutine(ActivateJet());
    }
    /// <summary>
    /// Like ConverToJet, but with no animation and no speed change. The conversion sound plays only
    /// if one is assigned.
    /// </summary>
    public void ConverToSubmarine()
    {
        jetParent.SetActive(true);
        jetButton.SetActive(false);
        robotToJet.transform.localPosition = myPlayer.transform.localPosition;
        robotToJet.transform.localRotation = myPlayer.transform.localRotation;
        gpUiManager.RobotControlsHide();
        robotToJet.transform.localPosition = new Vector3(robotToJet.transform.localPosition.x, robotToJet.transform.localPosition.y + 10, robotToJet.transform.localPosition.z);

        if (robotConversionSound)
        {
            robotConversionSound.Play();
        }

        robotToJet.SetActive(true);
        myPlayer.SetActive(false);
        playerCam.SetActive(false);
        StartCoroutine(ActivateSubmarine());
    }

    /// <summary>
    /// Copies only the position to the jet, so the jet keeps its own rotation. It enables
    /// SmoothFollow and disables ShakeCamera on the jet camera before retargeting the minimap.
    /// </summary>
    IEnumerator ActivateSubmarine()
    {
        yield return new WaitForSeconds(timeToTransform);

        jet.transform.localPosition = robotToJet.transform.localPosition;
        jetcam.SetActive(true);
        jet.SetActive(true);
        robotToJet.SetActive(false);
        gpUiManager.JetControlsActive();
        jetcam.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().enabled = true;
        jetcam.GetComponent<ShakeCamera>().enabled = false;
        _miniMap.m_Target = jet;

    }

    /// <summary>
    /// Starts the jet at speed 5 and raises it to 10 after 2 seconds. The robot button and the
    /// minimap target are set only after that wait.
    /// </summary>
    IEnumerator ActivateJet()
    {
        yield return new WaitForSeconds(timeToTransform);

        jet.transform.localPosition = robotToJet.transform.localPosition;
        jet.transform.localRotation = robotToJet.transform.localRotation;
        jetcam.SetActive(true);
        jet.SetActive(true);
        jet.GetComponent<FlightSystem>().Speed = 5;
        robotToJet.SetActive(false);
        gpUiManager.JetControlsActive();
        yield return new WaitForSeconds(2f);
        jet.GetComponent<FlightSystem>().Speed = 10;
        yield return new WaitForSeconds(0f);
        robotButton.SetActive(true);
        _miniMap.m_Target = jet;

    }

    /// <summary>
    /// Turns on chromatic aberration in the jet camera's post-processing profile and activates the
    /// first child of the jet's sixth child. The log prints the speed before it is set to 150.
    /// </summary>
    public void BoostActive()
    {
        jetcam.GetComponent<PostProcessingBehaviour>().profile.chromaticAberration.enabled = true;
        jet.transform.GetChild(5).GetChild(0).gameObject.SetActive(true);
        boostSound.Play();
        Debug.Log(jet.GetComponent<FlightSystem>().Speed);
        jet.GetComponent<FlightSystem>().Speed = 150;
    }
    /// <summary>
    /// Always sets speed to 60, whatever the speed was before the boost. Example: a jet at 10 that
    /// boosts and releases ends at 60.
    /// </summary>
    public void BoostDeActive()
    {
        jet.transform.GetChild(5).GetChild(0).gameObject.SetActive(false);
        jetcam.GetComponent<PostProcessingBehaviour>().profile.chromaticAberration.enabled = false;
        jet.GetComponent<FlightSystem>().Speed = 60;
    }

    /// <summary>
    /// Activates the jet's tenth child and hides the jet camera and controls. After 0.2 seconds it
    /// slows time to 0.6, and 2 more seconds later it restores normal speed.
    /// </summary>
    IEnumerator JetEndCamActive()
    {
        jet.transform.GetChild(9).gameObject.SetActive(true);
        jetcam.SetActive(false);
        gpUiManager.JetControlsHide();
        yield return new WaitForSeconds(0.2f);
        Time.timeScale = 0.6f;
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1f;

    }
    #endregion
}
