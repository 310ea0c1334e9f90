/*
 * Exercises the vehicles in Level1 and its SubmarineLevel and TruckLevel variants. It covers robot
 * transforms, jet boost, weapons, crashes, cockpit cameras and HUD, submarine movement with its
 * depth and range rules, truck parking, and the level timer. StartLevel enters Level1 levels,
 * while Start sets level 4 and confirms the objective dialogue before a variant scene runs. Timed
 * events are pinned by asserting just before and just after them, and jet speed is read from the
 * Jet's FlightSystem.Speed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>The jet, submarine and truck jobs through the Level1 scene and its variants, then the rules they rest on.</summary>
public class VehicleTests : GameTest
{
    /// <summary>Starts a variant scene on level 4, which has no opening cutscene to pause it again.</summary>
    static void Start(string scene)
    {
        // currentLevel 4 pairs with Selected_level 5, the zero-based and one-based forms of the
        // same level. Confirming the objective dialogue then starts play.
        GameConstants.currentLevel = 4;
        PlayerPrefs.SetInt("Selected_level", 5);
        Load(scene);
        Click("ObjectiveDialogue", "OkButtonClicked");
    }

    static float Speed => Get<FlightSystem>("Jet").Speed;

    [Fact]
    public void RobotTurnsIntoTheJetAndBack()
    {
        StartLevel(4);
        Click("JetButton", "ConverToJet");
        Assert.False(Active("Robot"));
        Assert.True(Get<Animation>("RobotToJet").isPlaying);
        // The transfer animation runs at speed 2. The jet and its controls appear by 1.1 seconds
        // at speed 5, reaching 10 two seconds later.
        Assert.Equal(2, Get<Animation>("RobotToJet")["TransferToJet"].speed);
        Wait(1.1f);
        Assert.True(Active("Jet") && Active("JetControls"));
        Assert.Equal(5, Speed);
        Wait(2);
        Assert.Equal(10, Speed);
        Assert.True(Active("RobotButton"));
        // Once the jet is up, the minimap follows the Jet object.
        Assert.Same(Find("Jet"), Get<bl_MiniMap>("JetMap").m_Target);

        // With the jet turned 90 degrees, the robot must come back with that yaw, one unit above
        // the jet's local position.
        Find("Jet").transform.localRotation = Quaternion.Euler(0, 90, 0);
        Click("RobotButton", "ConverToRobot");
        Assert.Equal(5, Speed);
        Assert.False(Active("Jet"));
        Assert.True(Get<Animation>("JetToRobot").isPlaying);
        Wait(1.1f);
        Assert.True(Active("Robot") && Active("RobotControls"));
        Assert.Equal(Find("Jet").transform.localPosition + Vector3.up, Find("Robot").transform.localPosition);
        Assert.Equal(90, Find("Robot").transform.eulerAngles.y, 2);
        // JetButton stays hidden for a while after the return to the robot and is back within two
        // seconds.
        Assert.False(Active("JetButton"));
        Wait(2);
        Assert.True(Active("JetButton"));
    }

    [Fact]
    public void SwitchButtonsTurnTheRobotIntoSubmarineModeAndBack()
    {
        StartLevel(4);
        Click("SwitchToJetButton", "SwitchToJetClicked");
        // SwitchToJetClicked hides the robot and the jet button at once. By 1.1 seconds the jet
        // camera follows with SmoothFollow and its shake is off.
        Assert.False(Active("Robot") || Active("JetButton"));
        Wait(1.1f);
        Assert.True(Active("Jet") && Active("JetCamera") && Active("JetControls"));
        Assert.True(Get<UnityStandardAssets.Utility.SmoothFollow>("JetCamera").enabled);
        Assert.False(Get<ShakeCamera>("JetCamera").enabled);
        // On this path the robot returns at RobotDropPoint's local position and yaw, not the
        // jet's.
        Find("RobotDropPoint").transform.localRotation = Quaternion.Euler(0, 90, 0);
        Click("SwitchToRobotButton", "SwitchToRobotClicked");
        Assert.False(Active("Jet"));
        Wait(1.1f);
        Assert.True(Active("Robot") && Active("RobotControls"));
        Assert.Equal(Find("RobotDropPoint").transform.localPosition, Find("Robot").transform.localPosition);
        Assert.Equal(90, Find("Robot").transform.eulerAngles.y, 2);
        Wait(2);
        // Unlike the ConverToRobot path, JetButton is still hidden two seconds later.
        Assert.False(Active("JetButton"));
    }

    [Fact]
    public void BoostSpeedsTheJetUpWithItsEffectsAndReleaseSettlesAt60()
    {
        StartLevel(1);
        var aberration = Get<PostProcessingBehaviour>("JetCamera").profile.chromaticAberration;
        Click("BoostButton", "BoostPressed");
        // Boost gives speed 150 with chromatic aberration, the boost effect and its sound. Release
        // drops speed to 60 and turns the effects off.
        Assert.Equal(150, Speed);
        Assert.True(aberration.enabled && Active("BoostEffect"));
        Assert.True(Printed("[audio] play boost"));
        Click("BoostButton", "BoostReleased");
        Assert.Equal(60, Speed);
        Assert.False(aberration.enabled || Active("BoostEffect"));
    }

    [Fact]
    public void JetLevelFliesFiresAndCountsAPlaneShotDown()
    {
        StartLevel(1);
        Assert.True(Active("Jet") && Active("JetControls"));
        // Level 1 holds speed 10 until about 7 seconds in, then runs at 60.
        Wait(6.8f);
        Assert.Equal(10, Speed);
        Wait(0.2f);
        Assert.Equal(60, Speed);
        // From (0, 50, 130) a rocket reaches EnemyPlane1_0. Within 1.5 seconds the plane is gone
        // and the enemy bar starts with "1/".
        Move("Jet", 0, 50, 130);
        Click("JetRocketButton", "RocketButton", "false");
        Assert.True(Active("Rocket(Clone)"));
        Wait(1.5f);
        Assert.Null(Find("EnemyPlane1_0"));
        Assert.True(Printed("EnemyKilled"));
        Assert.StartsWith("1/", Get<Text>("EnemyBarText").text);
    }

    [Fact]
    public void BulletsSpeedUpToTheirMaxAndExpire()
    {
        StartLevel(1);
        Move("Jet", 50, 50, 0);
        Click("BulletButton", "BulletButton", "false");
        var bullet = Get<MoverBullet>("Bullet(Clone)");
        Wait(1);
        // At one second the bullet is near 100 and moving along +z. By 2.5 seconds it has capped
        // around 120, and by 3.1 seconds it has been destroyed.
        Assert.InRange(bullet.Speed, 99, 101);
        Assert.True(bullet.GetComponent<Rigidbody>().velocity.z > 90);
        Wait(1.5f);
        Assert.InRange(bullet.Speed, 120, 120.5f);
        Wait(0.6f);
        Assert.False(bullet);
    }

    [Theory]
    [InlineData("Building", 200, 50, 286)]
    [InlineData("Airport", -200, 0, 270)]
    public void CrashingIntoTheCityOrTheAirportKillsTheJet(string obstacle, float x, float y, float z)
    {
        StartLevel(1);
        Move("Jet", x, y, z);
        Wait(0.5f);
        Assert.Null(Find("Jet"));
        Assert.True(Printed("[audio] play jet_hit"));
        Assert.True(Active("LevelFailDialogue") && GameConstants.levelFailed);
        // The obstacle stays in place and a wreck clone is spawned where the jet was.
        Assert.True(Active(obstacle) && Active("JetWreck(Clone)"));
    }

    [Fact]
    public void SwitchCameraCyclesTheCockpitCamerasPlayerManagerRegistered()
    {
        StartLevel(1);
        var seen = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            Click("SwitchCameraButton", "SwitchCamera");
            seen[i] = Active("CockpitCamera1") && !Active("CockpitCamera2");
        }
        // Three presses alternate between the two cockpit cameras, so camera 1 is the one shown
        // after the first and third.
        Assert.Equal(new[] { true, false, true }, seen);
    }

    [Fact]
    public void CockpitIndicatorDrawsCrosshairEnemyMarkersHorizonAndSpeed()
    {
        StartLevel(1);
        Wait(0.1f);
        // The GUI draw lines are joined into one text. Enemy markers are labelled with the enemy
        // name in brackets, and the speed label reads 10.
        string gui = string.Join("\n", Loop.GuiLines);
        Assert.Contains("texture crosshair", gui);
        Assert.Contains("\"[EnemyPlane1_0]\"", gui);
        Assert.Contains("\"[EnemyPlane1_1]\"", gui);
        Assert.Contains("texture horizon_line", gui);
        Assert.Contains("texture horizon_steps", gui);
        Assert.Contains("label \"10\"", gui);
    }

    [Fact]
    public void SubmarineLevelSetsUpAndTheJoystickDrivesIt()
    {
        Start("SubmarineLevel");
        Assert.True(Active("Submarine") && Active("SubmarineCamera"));
        Assert.Equal("submarine_music", Get<AudioSource>("gameplay_music").clip.name);
        // Holding Vertical at 1 for one second ends near z 520, which is 20 units from the start
        // at 500. Horizontal at 1 for one second turns about 45 degrees.
        Loop.HoldAxis("Vertical", 1);
        Wait(1);
        Assert.InRange(Find("Submarine").transform.position.z, 519, 521);
        Loop.HoldAxis("Vertical", 0);
        Loop.HoldAxis("Horizontal", 1);
        Wait(1);
        Assert.InRange(Find("Submarine").transform.eulerAngles.y, 43, 46);
    }

    [Theory]
    [InlineData(100, true)]
    [InlineData(150, false)]
    public void SubmarineMovesAndTurnsOnlyUnderWater(float height, bool moves)
    {
        Start("SubmarineLevel");
        Move("Submarine", 0, height, 500);
        Loop.HoldAxis("Vertical", -1);
        Loop.HoldAxis("Horizontal", -1);
        Wait(0.5f);
        Assert.Equal(moves, Find("Submarine").transform.position.z < 499);
        Assert.Equal(moves, Find("Submarine").transform.eulerAngles.y > 1);
        Assert.Equal(moves, Get<Animator>("Shark").enabled);
    }

    [Fact]
    public void SubmarineRisesTo167ShowingTheRobotButtonDivesHidingItAndTurnsIntoTheRobotAtTheTop()
    {
        Start("SubmarineLevel");
        Click("UpButton", "UpBtnPressed");
        // Rising from the start reaches about y 167 between 6.5 and 6.9 seconds, which is when
        // RobotButton shows. One second of diving then drops about 10 units and hides it again.
        Wait(6.5f);
        Assert.False(Find("RobotButton").activeSelf);
        Wait(0.4f);
        Assert.InRange(Find("Submarine").transform.position.y, 167, 167.3f);
        Assert.True(Find("RobotButton").activeSelf);
        Click("UpButton", "UpBtnReleased");
        Click("DownButton", "DownBtnPressed");
        Wait(1);
        Assert.InRange(Find("Submarine").transform.position.y, 157, 157.3f);
        Assert.False(Find("RobotButton").activeSelf);
        Click("DownButton", "DownBtnReleased");
        Click("UpButton", "UpBtnPressed");
        Wait(1.1f);
        Click("RobotButton", "ConverToSubmarineRobot");
        Assert.False(Active("Submarine") || Active("SubmarineCamera"));
        Wait(1.1f);
        // The robot lands at (0, 0, 30). SwitchToJetClicked then brings back the submarine and its
        // camera in this scene.
        Assert.Equal(new Vector3(0, 0, 30), Find("Robot").transform.position);
        Click("SwitchToJetButton", "SwitchToJetClicked");
        Wait(1.1f);
        Assert.True(Active("Submarine") && Active("SubmarineCamera"));
    }

    [Fact]
    public void SubmarineBoostDrivesAt280UntilReleased()
    {
        Start("SubmarineLevel");
        Click("SubBoostButton", "Boost", "true");
        Wait(0.5f);
        // At 280 units a second, half a second covers 140, taking z from 500 to about 640. After
        // release, the normal drive adds about 10 in the next half second.
        Assert.InRange(Find("Submarine").transform.position.z, 639, 641);
        Click("SubBoostButton", "Boost", "false");
        Loop.HoldAxis("Vertical", 1);
        Wait(0.5f);
        Assert.InRange(Find("Submarine").transform.position.z, 649, 651);
    }

    [Fact]
    public void RocketButtonAnimatesOnlyInsideTheRangeZone()
    {
        Start("SubmarineLevel");
        Assert.False(Get<Animator>("SubRocketButton").enabled);
        // z 560 lies inside the rocket range zone and z 500 lies outside it.
        Move("Submarine", 0, 100, 560);
        Wait(0.1f);
        Assert.True(Get<Animator>("SubRocketButton").enabled);
        Move("Submarine", 0, 100, 500);
        Wait(0.1f);
        Assert.False(Get<Animator>("SubRocketButton").enabled);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void SubmarineDamageLowersTheHealthBarUntilTheLevelIsWonOrLost(bool parked)
    {
        Start("SubmarineLevel");
        Click("Submarine", "ApplyDamage", "25");
        // 25 damage leaves a fill of 0.75. Once the level is won or failed, further damage leaves
        // the bar unchanged.
        Assert.Equal(0.75f, Get<Image>("HealthBar").fillAmount, 3);
        if (parked)
        {
            // Parked at (100, 0, 40), the level completes after about three seconds, and the
            // controls are hidden at that point.
            Move("Submarine", 100, 0, 40);
            Wait(2.9f);
            Assert.False(Active("LevelCompleteDialogue") || Active("Controls"));
            Wait(0.2f);
            Assert.True(Active("LevelCompleteDialogue"));
        }
        else Get<GpUiManager>("GameplayUI").ShowLevelFailDialogue();
        Click("Submarine", "ApplyDamage", "25");
        Assert.Equal(0.75f, Get<Image>("HealthBar").fillAmount, 3);
    }

    [Fact]
    public void TruckParksInTheSpotAndCompletesTheLevel()
    {
        Start("TruckLevel");
        Assert.True(Active("Truck") && Active("MapPreview") && Active("CarCamera"));
        Assert.Equal(new Vector3(100, 0, 0), Find("Truck").transform.position);
        Assert.Equal("truck_music", Get<AudioSource>("gameplay_music").clip.name);
        // A traffic car passing through the spot and leaving must leave the collider and marker
        // enabled.
        Move("TrafficCar0", 100, 0, 40);
        Wait(0.1f);
        Move("TrafficCar0", -100, 0, 50);
        Assert.True(Get<BoxCollider>("ParkingSpot").enabled && Get<MeshRenderer>("ParkingMarker0").enabled);
        Loop.HoldAxis("Vertical", 1);
        while (!Get<ParkedScript>("ParkingSpot").triggered) Wait(0.02f);
        var truck = Get<RCC_CarControllerV3>("Truck");
        Assert.False(Active("Controls"));
        Assert.True(Enumerable.Range(0, 5).All(k => !Get<MeshRenderer>("ParkingMarker" + k).enabled));
        Wait(0.1f);
        // Once parked, the controls hide, all five markers turn off and the handbrake is applied.
        Assert.Equal(1, truck.handbrakeInput);
        while (truck.speed > 1) Wait(0.02f);
        // The complete dialogue appears between 0.9 and 1.1 seconds after the truck falls below
        // speed 1. Waiting 60 more seconds shows the timer can no longer fail the level.
        Wait(0.9f);
        Assert.False(Active("LevelCompleteDialogue"));
        Wait(0.2f);
        Assert.True(Active("LevelCompleteDialogue"));
        Wait(60);
        Assert.False(Active("LevelFailDialogue"));
    }

    [Fact]
    public void TimerCountsDownWholeSecondsAndFailsTheLevelASecondAfterZero()
    {
        Start("TruckLevel");
        Wait(0.5f);
        // At 0.5 seconds the text reads "59", and at 60.1 seconds it reads "0". The fail dialogue
        // only appears a second after zero.
        Assert.Equal("59", Get<Text>("TimerText").text);
        Wait(59.6f);
        Assert.Equal("0", Get<Text>("TimerText").text);
        Assert.False(Active("LevelFailDialogue"));
        Wait(1);
        Assert.True(Active("LevelFailDialogue"));
        Loop.HoldAxis("Vertical", 1);
        Wait(7);
        // Parking after a fail marks the spot Completed but shows no complete dialogue and saves
        // no unlockLevel.
        Assert.True(Get<ParkedScript>("ParkingSpot").Completed);
        Assert.False(Active("LevelCompleteDialogue") || PlayerPrefs.HasKey("unlockLevel"));
    }
}
