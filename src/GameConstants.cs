/*
 * Static fields shared across scenes: the current level and robot, plus flags that tell the next
 * scene which screen to open, which GameManager.Awake checks in order: TakeToSs, then PlayLevel
 * without takeToMm, else the main menu.
 */
using UnityEngine;

public class GameConstants
{

    public static int currentLevel = 0;
    /// <summary>
    /// GameManager.Awake sets this false the first time it runs.
    /// </summary>
    public static bool splash = true;
    public static bool PlayLevel = false;
    public static bool TakeToSs = false;
    public static bool isWatchVideoLevel = false;
    public static bool takeToMm = false;
    public static bool gameJustStarted = false;

    public static bool levelComplete = false;
    public static bool levelFailed = false;

    public static int TotalLevels = 16;

    public static int currentRobot = 0;

    public static string GamePlay = "Level1";

    public static string Menu = "Main_Menu";
    public static string StatHandler = "GameStateHandler";
    public static bool addCoins = false;
    public static int reasonOfFailure;

    public static bool isShowingWarning = false;




    public static long gameStartTime;
    public static System.TimeSpan difference;

    public static bool adjustTimer = false;

    public static bool unlockNextLevel = false;
    public static int levelFailCount = 0;

    public static string current_State;

}
