/*
 * Holds shared match, tutorial and player state as static fields that any script reads and writes
 * directly, with resetConstants returning part of the match state to its starting values between
 * games.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class GameConstants : MonoBehaviour
{
    public static bool gunTaken = false;
    public static bool shouldStartStormEye = false;
    public static bool sandBoxMode = true;
    public static int gameStartTime = 60;
    /// <summary>
    /// A copy kept so that resetConstants can restore gameStartTime after it has been changed.
    /// </summary>
    public static int gameStartResetTime = 60;
    /// <summary>
    /// Other scripts raise this as combatants spawn and lower it as they die; resetConstants sets
    /// it back to zero.
    /// </summary>
    public static int aliveCount = 0;
    public static int maxPlayersInRoom = 20;
    public static int minPlayersInRoom = 3;
    public static int aliveCountThreshold = 1;
    public static bool weaponSpawned = false;
    public static int currentBattleCount = 0;
    public static bool botsInstantiated = false;

    public static bool isRoomJoined = false;
    public static string INAPP_CURRENCY = "USD";
    public static bool isOffLineMode = false;
    public static int playerKillCount = 0;
    public static bool isTutorialMode = false;
    public static bool PlayPunchTutorial = false;
    public static bool PlayShootingTutorial = false;
    public static bool isTutorialPlayed = false;

    public static int selectedLevel = 1;

    public static bool isPlayerMove = false;
    public static int movementTutorial = 1;
    public static int punchTutorial = 2;
    public static int firingTutorial = 4;
    public static int tutorialIncremental = 0;
    public static bool isSwipe = false;
    public static RaycastHit Hit;
    public static bool isReload = false;
    public static int Distance = 0;

    public static int progressiveLevel = 11;
    public static int progressiveLevelEnemyStartCount = 6;
    public static bool ifFirstTym = true;

    public static bool firstTym = true;
    public static bool isLevelcomplete = true;

    public static bool stormEyeFlag = true;

    public static GameObject playerObj;

    public static int gemsValue = 500;

    /// <summary>
    /// Resets only the match-flow fields; the kill count, tutorial flags, distance, selected level
    /// and all the other fields keep their values across calls.
    /// </summary>
    public static void resetConstants()
    {
        gunTaken = false;
        shouldStartStormEye = false;
        aliveCount = 0;
        sandBoxMode = true;
        gameStartTime = gameStartResetTime;
        weaponSpawned = false;
        botsInstantiated = false;
        isRoomJoined = false;
    }
}
