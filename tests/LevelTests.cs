/*
 * Plays the robot levels the way a player does, one job per test. Enter goes through the main
 * menu, the level card and the robot's Play button and stops at the paused objective. Play also
 * presses OK. The internal static helpers (Bar, Health, Count, Rocket, Rescue) read the HUD or
 * perform a timed action, and LevelRuleTests reuses them. The checks cover HUD visibility,
 * Time.timeScale, SoundManager clips, audio and ads lines in the host log, and the PlayerPrefs
 * left after completion.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The robot level jobs, one test each, entering a level as a player does.</summary>
public class LevelTests : GameTest
{
    /// <summary>Main menu Play, the level's card, the robot's Play: the level opens with its objective.</summary>
    internal static void Enter(int level)
    {
        // Marks 20 levels unlocked before the menu loads, so the card for every level used here
        // counts as unlocked.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 20);
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        // The level number is passed to the card handler as its string argument.
        Click("Card" + level, "LevelCardClicked", level.ToString());
        Click("RobotPlayButton", "PlayClicked");
        // Scene loads happen at the end of a frame, so a short wait lets the level open before any
        // checks.
        Wait(0.1f);
    }

    internal static void Play(int level)
    {
        Enter(level);
        Click("ObjectiveDialogue", "OkButtonClicked");
    }

    /// <summary>
    /// Reads the enemy bar's "kills/target" text, such as "0/4" at the start of level 5.
    /// </summary>
    internal static string Bar => Get<Text>("EnemyBarText").text;

    /// <summary>
    /// Health is the health bar's fill, from 0 to 1, so 0.2 means a fifth is left.
    /// </summary>
    internal static float Health => Get<Image>("HealthBar").fillAmount;

    /// <summary>
    /// Counts by exact name, so spawned copies have to be named with their "(Clone)" suffix.
    /// </summary>
    internal static int Count(string name) => Loop.Objects.Count(o => o.name == name);

    /// <summary>Fires a rocket at the nearest enemy and waits for it to land.</summary>
    internal static void Rocket()
    {
        // 1.5 s is enough for the missile to reach and kill its target, so callers can check the
        // bar right after.
        Click("RocketButton", "RocketFireClicked");
        Wait(1.5f);
    }

    /// <summary>Walks into the pick-up point, picks the person up and carries them to the final spot.</summary>
    internal static void Rescue()
    {
        // x 21 snaps the robot to the pick-up point at 20. The pick-up takes under 1.1 s, and x 40
        // is the final spot. The completion dialogue follows about 2 s later, which is why callers
        // wait 2 s.
        Move("Robot", 21, 0, 0);
        Wait(0.1f);
        Click("PickUpButton", "PickUpClicked");
        Wait(1.1f);
        Move("Robot", 40, 0, 0);
        Wait(0.1f);
    }

    [Fact]
    public void LevelSetupShowsTheObjectivePausedWithTheLevelsHud()
    {
        Enter(5);
        Assert.Equal(Scenes.Levels[5].objective, Get<Text>("ObjectiveText").text);
        // Enter leaves the objective open with time stopped, and OK in Play restores the time
        // scale to 1.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("ObjectiveDialogue") && Active("WeaponButtons") && Active("MiniGunLeft") && Active("RocketLauncher"));
        Assert.Equal("0/4", Bar);
        Assert.Equal("sky_day", RenderSettings.skybox.name);
    }

    [Fact]
    public void ObjectiveOkResumesTimeAndShowsTheControls()
    {
        Play(5);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Active("ObjectiveDialogue"));
        Assert.True(Active("RobotControls") && Active("PauseButton") && Active("CityMap"));
    }

    [Fact]
    public void FlyButtonFliesAndLandsWithDustAndShake()
    {
        Play(5);
        Click("FlyButton", "FlyClicked");
        Assert.True(Get<HeroCtrl>("Robot").doFly);
        Assert.Equal("land", Get<Image>("FlyButton").sprite.name);
        // The robot climbs to a height cap of 20. It is just below 20 at 3.2 s and exactly 20 by
        // 3.4 s. Landing puts it on the ground at once, and the dust and the camera shake end
        // within 0.52 s.
        Wait(3.2f);
        Assert.InRange(Find("Robot").transform.position.y, 19, 19.99f);
        Wait(0.2f);
        Assert.Equal(20, Find("Robot").transform.position.y);
        Click("FlyButton", "FlyClicked");
        Assert.False(Get<HeroCtrl>("Robot").doFly);
        Assert.Equal(0, Find("Robot").transform.position.y);
        Assert.Equal("fly", Get<Image>("FlyButton").sprite.name);
        Assert.True(Active("DustParticles") && Get<ShakeCamera>("RobotCamera").isShakeRunning);
        Wait(0.52f);
        Assert.False(Active("DustParticles") || Get<ShakeCamera>("RobotCamera").isShakeRunning);

        Loop.HoldAxis("Vertical", 1);
        Wait(0.5f);
        Click("PauseButton", "PauseClicked");
        // Pausing clears the robot's vertical input even while the Vertical axis is still held.
        Assert.Equal(0, Get<HeroCtrl>("Robot").v);
    }

    [Fact]
    public void MinigunHurtsTheEnemyOnItsAimLineWhileFireIsHeld()
    {
        Play(5);
        var enemy = Get<CharacterDamage>("Criminal5_1");
        Click("FireButton", "FirePressed", "true");
        Assert.True(SoundManager.instance.miniGunFireSound.isPlaying);
        Loop.Step();
        // The first frame of fire takes 6 to 14 hit points from 100.
        Assert.InRange(enemy.hitPoints, 100 - 14, 100 - 6);
        Wait(0.25f);
        Assert.True(Count("ImpactEffect(Clone)") > 0 && Count("EmptyShell(Clone)") >= 4);
        Assert.NotEqual(Quaternion.identity, Find("MiniGunLeft").transform.rotation);
        Assert.True(Get<ShakeCamera>("RobotCamera").isShakeRunning && Get<ParticleSystem>("BulletTracer").emission.enabled);

        Click("FireButton", "FirePressed", "false");
        Assert.False(SoundManager.instance.miniGunFireSound.isPlaying);
        // The fire sound stops as soon as fire is released. The 0.2 s wait lets rounds already on
        // their way land, and after that the enemy takes no more damage and the shells are
        // cleared.
        Wait(0.2f);
        float left = enemy.hitPoints;
        Wait(1.1f);
        Assert.Equal(left, enemy.hitPoints);
        Assert.Equal(0, Count("EmptyShell(Clone)"));
        Assert.False(Get<ParticleSystem>("BulletTracer").emission.enabled);
    }

    [Fact]
    public void RocketButtonLaunchesAMissileThatKillsTheNearestEnemy()
    {
        Play(5);
        Assert.True(Active("RocketButton"));
        Rocket();
        Assert.True(Printed("[audio] play rocketFireSound"));
        // The nearest enemy is destroyed, so finding it by name gives null.
        Assert.Null(Find("Criminal5_0"));
        Assert.Equal("1/4", Bar);
    }

    [Fact]
    public void KillsCountUpAndTheLastCompletesTheLevelTwoSecondsLater()
    {
        Play(5);
        Rocket();
        // With the flying tutorial not done, the flying criminals stay hidden until the second
        // kill.
        Assert.False(Active("FlyingCriminal5_0"));
        Rocket();
        Assert.Equal("2/4", Bar);
        Assert.True(Active("FlyingCriminal5_0") && Active("FlyingCriminal5_1"));
        Rocket();
        Click("RocketButton", "RocketFireClicked");
        while (Bar != "4/4") Wait(0.02f);
        Wait(1.96f);
        Assert.False(Active("LevelCompleteDialogue") || Find("RocketButton").activeSelf);
        Wait(0.06f);
        Assert.True(Active("LevelCompleteDialogue"));
    }

    [Fact]
    public void AttacksLowerHealthWarnBelowPointThreeAndKillAtZero()
    {
        Play(5);
        Move("Robot", 0, 0, 20);
        // Standing at z 20, health falls to 0.8 after 1.1 s and to 0.2 after 4.1 s. The warning
        // and its beep start once health is below 0.3.
        Wait(1.1f);
        Assert.Equal(0.8f, Health, 3);
        Assert.False(GameConstants.isShowingWarning);
        Wait(3);
        Assert.Equal(0.2f, Health, 3);
        Assert.True(GameConstants.isShowingWarning && SoundManager.instance.warningBeep.isPlaying);
        // Adding 50 lifts health above the warning line and stops the beep. The following 50
        // damage brings the beep back.
        Click("Robot", "AddHealth", "50");
        Assert.False(SoundManager.instance.warningBeep.isPlaying);
        Click("Robot", "ApplyDamage", "50");
        Assert.True(SoundManager.instance.warningBeep.isPlaying);
        Wait(1);
        Assert.Equal(0, Health);
        Assert.True(Active("LevelFailDialogue") && GameConstants.levelFailed);
        // Health reaches 0 within another second. The level fails, and the beep stops.
        Assert.False(SoundManager.instance.warningBeep.isPlaying);
    }

    [Fact]
    public void RescueCarriesThePersonToTheFinalSpot()
    {
        Play(4);
        Move("Robot", 21, 0, 0);
        Wait(0.1f);
        Assert.Equal(new Vector3(20, 0, 0), Find("Robot").transform.position);
        Assert.True(Active("FinalSpot4") && Active("PickUpButton"));
        // At the pick-up point the lying person's mesh, the map point and the fly button are
        // hidden. After the pick-up, the person in hand and the fly button show and the pick-up
        // button goes away.
        Assert.False(Get<SkinnedMeshRenderer>("LyingPerson4").enabled || Active("MapPoint4") || Active("FlyButton"));
        Click("PickUpButton", "PickUpClicked");
        Wait(1.1f);
        Assert.True(Active("PersonInHand4") && Active("FlyButton"));
        Assert.False(Active("PickUpButton"));
        Move("Robot", 40, 0, 0);
        Wait(0.1f);
        // Reaching the final spot disables the robot's control. The dialogue is absent 1.95 s
        // later and shows by 2.05 s.
        Assert.False(Get<HeroCtrl>("Robot").enabled);
        Wait(1.85f);
        Assert.False(Active("LevelCompleteDialogue"));
        Wait(0.1f);
        Assert.True(Active("LevelCompleteDialogue"));
    }

    [Fact]
    public void ContractBattleSendsItsEnemiesBackAfterEachClearedWave()
    {
        Play(17);
        Assert.Equal("0/3", Bar);
        // The robot is first hurt for 2.1 s so that the 0.1 bonus is visible below full health.
        Move("Robot", 0, 0, 10);
        Wait(2.1f);
        for (int wave = 0; wave < 2; wave++)
        {
            Rocket();
            Rocket();
            float hurt = Health;
            Rocket();
            // Each wave of three kills adds 0.1 health, reopens the objective, brings an enemy
            // clone back at (3, 1, 35) and resets the bar to 0/3. OK then starts the next wave.
            Assert.Equal(hurt + 0.1f, Health, 3);
            Assert.True(Active("ObjectiveDialogue"));
            Assert.Equal(new Vector3(3, 1, 35), Find("Criminal17_2(Clone)").transform.position);
            Assert.Equal("0/3", Bar);
            Click("ObjectiveDialogue", "OkButtonClicked");
        }
    }

    [Fact]
    public void PauseStopsTimeAndResumeRestartHomeDoWhatTheySay()
    {
        Play(4);
        Click("PauseButton", "PauseClicked");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PauseDialogue"));
        Assert.False(Active("RobotControls"));
        Click("PauseDialogue", "ResumeClicked");
        Assert.Equal(1, Time.timeScale);
        // Resuming shows the ad banner, the map and the controls again. Restart then reopens level
        // 4's objective, and Home goes to Main_Menu.
        Assert.True(Printed("[ads] banner shown") && Active("JetMap") && Active("RobotControls"));
        Assert.False(Active("PauseDialogue"));

        Click("PauseButton", "PauseClicked");
        Click("PauseDialogue", "RestartClicked");
        Wait(0.1f);
        Assert.Equal(Scenes.Levels[4].objective, Get<Text>("ObjectiveText").text);
        Click("ObjectiveDialogue", "OkButtonClicked");
        Click("PauseButton", "PauseClicked");
        Click("PauseDialogue", "HomeClicked");
        Wait(0.1f);
        Assert.Equal("Main_Menu", Loop.ActiveScene);
    }

    [Fact]
    public void CompletionUnlocksAndNextPlaysTheNextLevel()
    {
        Play(4);
        Rescue();
        Wait(2);
        // Completing level 4 sets unlockLevel to 6. Next opens level 5 with Selected_level 6,
        // keeping the level + 1 convention that StartLevel also uses.
        Assert.Equal(6, PlayerPrefs.GetInt("unlockLevel"));
        Click("LevelCompleteDialogue", "NextClicked");
        Wait(0.1f);
        Assert.Equal(Scenes.Levels[5].objective, Get<Text>("ObjectiveText").text);
        Assert.Equal(5, GameConstants.currentLevel);
        Assert.Equal(6, PlayerPrefs.GetInt("Selected_level"));
        Assert.Equal("0/4", Bar);
    }

    [Fact]
    public void PersonHitCutsceneHandsOverToTheRescue()
    {
        Play(0);
        Wait(4.1f);
        // At about 4.1 s the walking person stumbles with the ouch sound, while the car and the
        // pick-up point are still hidden.
        Assert.True(Printed("[audio] play ouch") && Get<Animator>("WalkingPerson").GetBool("Stumble"));
        Assert.False(Active("HitCar") || Active("PickUpPoint0"));
        Wait(5.8f);
        // The objective appears between 9.9 and 10.1 s, together with the pick-up point, the
        // injured person and the car. At the same time the walking person and the cutscene camera
        // turn off.
        Assert.False(Active("ObjectiveDialogue"));
        Wait(0.2f);
        Assert.True(Active("ObjectiveDialogue") && Active("PickUpPoint0") && Active("InjuredPerson") && Active("HitCar"));
        Assert.False(Active("WalkingPerson") || Active("CutsceneCamera0"));
    }

    [Fact]
    public void TriosCutsceneShowsTheCivilianAndShowCriminalsMovesThePickUpInTheDark()
    {
        Play(3);
        Wait(8.8f);
        // The cutscene camera and the dummy criminals show at 8.8 s. By 9.1 s they are replaced by
        // the real civilian, the pick-up point and the objective.
        Assert.True(Active("CutsceneCamera3") && Active("DummyCriminals"));
        Wait(0.3f);
        Assert.True(Active("RealCivilian") && Active("PickUpPoint3") && Active("ObjectiveDialogue"));
        Assert.False(Active("CutsceneCamera3") || Active("DummyCriminals"));
        Click("ObjectiveDialogue", "OkButtonClicked");
        Click("TriosLevelHandler", "ShowCriminals");
        Assert.True(Active("RealCivilian2") && Active("Criminal3_0"));
        Wait(1.2f);
        // ShowCriminals shows the second civilian and Criminal3_0 at once. The black screen is
        // almost opaque 1.2 s later and gone after another 2 s.
        Assert.True(Get<Image>("BlackScreen").color.a > 0.9f);
        Wait(2);
        Assert.False(Active("BlackScreen"));
        Move("Robot", 21, 0, 0);
        Wait(0.1f);
        // The pick-up point has moved, so the same move to x 21 now snaps the robot to x -20.
        Assert.Equal(new Vector3(-20, 0, 0), Find("Robot").transform.position);
    }

    [Fact]
    public void TrafficStopsForThePlayerAndThinsAfterFiveSeconds()
    {
        Play(9);
        Move("Robot", 0, 0, 50);
        Wait(4.9f);
        // Car 5 is still active at 4.9 s, and cars 2 and 5 are off by 5.1 s.
        Assert.True(Active("TrafficCar5"));
        Wait(0.2f);
        Assert.False(Active("TrafficCar2") || Active("TrafficCar5"));
        Wait(10);
        float x = Find("TrafficCar0").transform.position.x;
        Wait(1);
        // With the robot at z 50, car 0 stays put for a whole second. Once the robot moves to -50,
        // the car advances more than 5 units in x within a second.
        Assert.Equal(x, Find("TrafficCar0").transform.position.x);
        Move("Robot", 0, 0, -50);
        Wait(1);
        Assert.True(Find("TrafficCar0").transform.position.x > x + 5);
    }

    [Fact]
    public void TutorialWalksFliesAndSavesItsCompletion()
    {
        Play(10);
        Wait(3);
        // The joystick text and hint show at 3 s.
        Assert.Equal("Move the joystick to walk to the marker.", Get<Text>("TutorialText").text);
        Assert.True(Active("JoystickHint"));
        Move("Robot", 0, 0, 15);
        Wait(3);
        // Moving the robot to the marker at z 15 leads, within 3 s, to the robot being back at the
        // origin with the touch-pad hint shown.
        Assert.Equal(Vector3.zero, Find("Robot").transform.position);
        Assert.True(Active("TouchPadHint"));
        Wait(6);
        Click("TutorialFlyButton", "FlyButtonClicked");
        Click("FlyButton", "FlyClicked");
        Assert.True(Active("PointerToFly"));
        Wait(12);
        Assert.True(Active("TutorialMapPoint") && Active("FinalPoint"));
        Loop.HoldAxis("Vertical", 1);
        Wait(9.6f);
        Assert.Equal("Press the fly button to land.", Get<Text>("TutorialText").text);
        Click("TutorialFlyButton", "FlyButtonClicked");
        Wait(4.1f);
        Assert.True(Active("LevelCompleteDialogue"));
        // Completing the tutorial saves Tutorial_Done as 1, the value that decides whether the
        // truck level shows its tutorial.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_Done"));
    }
}
