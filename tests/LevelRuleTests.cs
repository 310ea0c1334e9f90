/*
 * Checks the rules that the robot level jobs rest on, one rule per test, often as a theory over
 * several level numbers. It enters levels through the StartLevel shortcut rather than the menu. It
 * reuses Bar, Health, Rocket and Rescue from LevelTests through the static import. PlayerPrefs
 * such as flyingTutorialStatus, Tutorial_Done and the unlock counts are set before the scene
 * loads, because the level reads them while setting up.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelTests;

/// <summary>The rules the robot level jobs rest on: level types, start, props, kill target, waves, health, unlock, traffic, tutorial.</summary>
public class LevelRuleTests : GameTest
{
    /// <summary>
    /// Levels 5 and 3 show the weapons and the enemy bar with their kill targets of 4 and 2. Levels
    /// 4 and 10 hide all three.
    /// </summary>
    [Theory]
    [InlineData(5, true, "0/4")]
    [InlineData(3, true, "0/2")]
    [InlineData(4, false, null)]
    [InlineData(10, false, null)]
    public void LevelTypeShowsWeaponsAndTheBarOnlyOnShootingAndDualLevels(int level, bool weapons, string bar)
    {
        StartLevel(level);
        Wait(0.1f);
        Assert.Equal(weapons, Active("WeaponButtons"));
        Assert.Equal(weapons, Active("MiniGunLeft"));
        Assert.Equal(weapons, Active("EnemyBar"));
        if (weapons) Assert.Equal(bar, Bar);
    }

    [Theory]
    [InlineData(1, "Jet", 50)]
    [InlineData(5, "Robot", 0)]
    public void TheRobotOrOnLevelsOneAndTwoTheJetStartsAtTheStartPosition(int level, string player, float y)
    {
        // The objective is left open, and the player is moved away. Within 0.1 s it must be back
        // at its start, which is 50 up for the jet and on the ground for the robot.
        StartLevel(level, false);
        Move(player, 9, 9, 9);
        Wait(0.1f);
        Assert.Equal(new Vector3(0, y, 0), Find(player).transform.position);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(3, true)]
    [InlineData(5, false)]
    public void LevelsZeroAndThreeShowTheirPropsFromOneToEightSeconds(int level, bool props)
    {
        StartLevel(level);
        Transform model = Find("LevelModel" + level).transform;
        // Children 1 and 2 of the level model are the props, and both must be active for them to
        // count as shown.
        bool Shown() => model.GetChild(1).gameObject.activeSelf && model.GetChild(2).gameObject.activeSelf;
        // StartLevel has already waited 0.1 s. The props are still hidden at about 0.95 s and
        // appear by about 1.05 s.
        Wait(0.85f);
        Assert.False(Shown());
        Wait(0.1f);
        Assert.Equal(props, Shown());
        float from = Time.time;
        Wait(2.6f);
        Click("ObjectiveDialogue", "OkButtonClicked");
        while (Shown() && Time.time < from + 10) Wait(0.02f);
        Assert.False(Shown());
        // The props hide 6.9 to 7.1 s after the first check, which is about 8 s into the level.
        if (props) Assert.InRange(Time.time - from, 6.9f, 7.1f);
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void FlyingEnemiesWaitForTheGroundCriminalsUntilTheFlyingTutorialIsDone(int status, bool atOnce)
    {
        PlayerPrefs.SetInt("flyingTutorialStatus", status);
        StartLevel(5);
        Wait(0.1f);
        // With status 0 the flying criminals are held back, and with 1 both are active at once.
        Assert.Equal(atOnce, Active("FlyingCriminal5_0") && Active("FlyingCriminal5_1"));
    }

    [Fact]
    public void DualLevelGetsItsPickUpPointAndReachingTheKillTargetDoesNotCompleteIt()
    {
        StartLevel(3);
        // Waits out level 3's cutscene, then closes the objective it shows again. Moving the robot
        // to x 21 snaps it to the pick-up point at 20.
        Wait(9f);
        Click("ObjectiveDialogue", "OkButtonClicked");
        Move("Robot", 21, 0, 0);
        Wait(0.1f);
        Assert.Equal(new Vector3(20, 0, 0), Find("Robot").transform.position);
        Assert.True(Active("PickUpButton"));
        Click("TriosLevelHandler", "ShowCriminals");
        Wait(0.1f);
        Rocket();
        Rocket();
        Assert.Equal("2/2", Bar);
        Wait(3);
        // Two kills reach the level's target of 2/2, yet no completion dialogue appears even 3 s
        // later. That is longer than the 2 s a shooting level takes.
        Assert.False(Active("LevelCompleteDialogue"));
    }

    [Theory]
    [InlineData(17, 1.1f, 0.6f, 0.7f)]
    [InlineData(5, 2.1f, 0.2f, 0.4f)]
    [InlineData(5, 0f, 1f, 1f)]
    public void AboveTotalLevelsEachClearedWaveAddsTwentyHealthOrTenOnLevelSeventeen(int level, float hurt, float before, float after)
    {
        // With the flying tutorial marked done, all four enemies are present from the start.
        PlayerPrefs.SetInt("flyingTutorialStatus", 1);
        StartLevel(5);
        // The robot stands at z 20 within the enemies' reach for the given number of seconds, then
        // moves to -10 out of reach so health stops changing.
        Move("Robot", 0, 0, 20);
        Wait(hurt);
        Move("Robot", 0, 0, -10);
        Assert.Equal(before, Health, 3);
        Assert.Equal(before < 0.3f, GameConstants.isShowingWarning);
        // The selected level becomes TotalLevels + 2 so the wave rule applies, and currentLevel
        // picks the bonus. Level 17 gives 0.1 and other levels give 0.2. In the first row, 0.6
        // rises to 0.7 and the warning, which was off, stays off. In the second, 0.2 rises to 0.4
        // and the warning clears. In the third, full health stays at 1.
        PlayerPrefs.SetInt("Selected_level", GameConstants.TotalLevels + 2);
        GameConstants.currentLevel = level;
        Rocket();
        Rocket();
        Rocket();
        // Three kills leave health unchanged, and only the fourth kill, which clears the wave,
        // adds the bonus.
        Assert.Equal(before, Health, 3);
        Rocket();
        Assert.Equal(after, Health, 3);
        Assert.False(GameConstants.isShowingWarning);
    }

    [Theory]
    [InlineData(4, 0, 1, 5, 6)]
    [InlineData(4, 9, 12, 9, 12)]
    [InlineData(15, 0, 1, 16, 16)]
    public void CompletionUnlocksTheNextLevelUpToTheLast(int level, int cards, int buttons, int cardsAfter, int buttonsAfter)
    {
        // The card count and the unlock button count are given separately. From 0 and 1 at level
        // 4, they become 5 and 6, that is level + 1 and level + 2. Higher values such as 9 and 12
        // are not lowered. Level 15 ends with both at 16.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, cards);
        PlayerPrefs.SetInt("unlockLevel", buttons);
        StartLevel(level);
        Rescue();
        Wait(2);
        Assert.True(Active("LevelCompleteDialogue") && GameConstants.levelComplete);
        Assert.Equal(cardsAfter, PlayerPrefs.GetInt(MyPlayerPrefs.LevelsUnlocked));
        Assert.Equal(buttonsAfter, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void NextAfterTheLastLevelOpensTheMenusLevelSelection()
    {
        StartLevel(GameConstants.TotalLevels - 1);
        Rescue();
        Wait(2);
        Click("LevelCompleteDialogue", "NextClicked");
        Wait(0.1f);
        Assert.Equal("Main_Menu", Loop.ActiveScene);
        Assert.True(Active("LevelSelection"));
        Assert.False(PlayerPrefs.HasKey("Coming_From_GP"));
        // Error lines that mention "Levels added" are tolerated, and any other error line fails
        // the test.
        Assert.DoesNotContain(Loop.Log, l => l.StartsWith("ERROR") && !l.Contains("Levels added"));
    }

    [Theory]
    [InlineData("RestartClicked", "Level1")]
    [InlineData("HomeClicked", "Main_Menu")]
    public void FailOffersRestartAndHome(string button, string scene)
    {
        StartLevel(5);
        Move("Robot", 0, 0, 20);
        // The robot waits in the enemies' reach until its health runs out and the fail dialogue
        // shows. Restart reloads Level1 with its objective and minigun, while Home goes to
        // Main_Menu.
        Wait(5.1f);
        Assert.True(Active("LevelFailDialogue"));
        Click("LevelFailDialogue", button);
        Wait(0.1f);
        Assert.Equal(scene, Loop.ActiveScene);
        Assert.Equal(scene == "Level1", Active("ObjectiveDialogue") && Active("MiniGunLeft"));
    }

    [Theory]
    [InlineData(0, "2345", true)]
    [InlineData(4, "3", true)]
    [InlineData(6, "234", true)]
    [InlineData(2, "01", true)]
    [InlineData(16, "2", true)]
    [InlineData(10, "", false)]
    [InlineData(5, "", true)]
    public void TrafficThinsPerLevelFiveSecondsAfterStart(int level, string carsOff, bool civilians)
    {
        StartLevel(level);
        Wait(4.8f);
        Assert.True(Active("TrafficCar2"));
        Wait(0.2f);
        // Builds the indices of the inactive cars among 0 to 5. For level 0, "2345" means only
        // cars 0 and 1 stay. Level 10 keeps every car but has no civilians. At 4.8 s car 2 is
        // still active in every row.
        Assert.Equal(carsOff, string.Concat(Enumerable.Range(0, 6).Where(k => !Active("TrafficCar" + k))));
        Assert.Equal(civilians, Active("Civilian0"));
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void TutorialShowFreezesTheCarAndAnimatesTheTransformButtonUntilTheTutorialIsDone(int done, bool shown)
    {
        PlayerPrefs.SetInt("Tutorial_Done", done);
        // TruckLevel is loaded directly. With Tutorial_Done 0 the tutorial shows, and 1 skips it.
        Load("TruckLevel");
        Click("ObjectiveDialogue", "OkButtonClicked");
        Assert.Equal(shown, Active("TutorialShow"));
        Loop.HoldAxis("Vertical", 1);
        Loop.HoldAxis("Horizontal", -1);
        Wait(1.5f);
        Loop.HoldAxis("Horizontal", 0);
        Wait(1);
        Vector3 at = Find("Truck").transform.position;
        Wait(0.1f);
        // The truck is steered and driven for 2.5 s. With the tutorial shown it has not moved over
        // the last 0.1 s, its body is kinematic, and the transform button's animator runs.
        Assert.Equal(shown, Find("Truck").transform.position == at);
        Assert.Equal(shown, Get<Rigidbody>("Truck").isKinematic);
        Assert.Equal(shown, Find("JetButton").GetComponent<Animator>().enabled);
    }
}
