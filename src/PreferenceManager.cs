/*
 * Static wrapper around PlayerPrefs for gems, levels played, tutorial and mode flags, the selected
 * character and character unlocks. Flag setters only ever write 1, and getters return 0 when a key
 * is absent. Unlocks are stored as keys "Player0" to "Player14" and mirrored in a static array
 * that IsCharacterUnlocked reloads on every call. UnlockCharacter writes that whole array back.
 */
using UnityEngine;

public class PreferenceManager : MonoBehaviour {

	public const string TotalGems = "TotalGems";
	public const string firstTime = "firstTime";
	public const string PunchTutorial = "PunchTutorial";
	public const string ShootingTutorial = "ShootingTutorial";
	public const string MovementTutorial = "MovementTutorial";
	public const string IsPlayerSwipe = "IsPlayerSwipe";
	public const string LevelsPlayed = "LevelsPlayed";
	public const string IsOnlineMode = "IsOnlineMode";

	/// <summary>
	/// Fifteen entries with only character 0 unlocked by default. Valid ids are 0 to 14, and other
	/// ids throw IndexOutOfRangeException.
	/// </summary>
	private static bool[] unlockedCharacters = { true, false, false, false, false, false, false, false, false, false, false, false, false, false, false };
	private static int selectedCharacter = 0;
	private static bool hasBeenThroughTutorial = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public static void setIsOnlineMode()
	{
		PlayerPrefs.SetInt(IsOnlineMode,1);
	}

	public static int getIsOnlineMode()
	{
		return PlayerPrefs.GetInt(IsOnlineMode,0);
	}

	public static void setLevelsPlayed(int lvl)
	{
		PlayerPrefs.SetInt (LevelsPlayed, lvl);
	}

	public static int getLevelsPlayed()
	{
		return PlayerPrefs.GetInt (LevelsPlayed,0);
	}

	public static void setGems(int noOfGems)
	{
		PlayerPrefs.SetInt (TotalGems, noOfGems);
	}

	public static int getGems()
	{
		return PlayerPrefs.GetInt(TotalGems,0);
	}

	public static void setFirstTime()
	{
		PlayerPrefs.SetInt(firstTime,1);
	}

	public static int getFirstTime()
	{
		return PlayerPrefs.GetInt(firstTime,0);
	}

	public static void setIsPlayerSwipe()
	{
		PlayerPrefs.SetInt(IsPlayerSwipe,1);
	}

	public static int getIsPlayerSwipe()
	{
		return PlayerPrefs.GetInt(IsPlayerSwipe,0);
	}

	public static void setMovementTutorial()
	{
		PlayerPrefs.SetInt(MovementTutorial,1);
	}

	public static int getMovementTutorial()
	{
		return PlayerPrefs.GetInt(MovementTutorial,0);
	}
	
	public static void setPunchTutorial()
	{
		PlayerPrefs.SetInt(PunchTutorial,1);
	}
	
	public static int getPunchTutorial()
	{
		return PlayerPrefs.GetInt(PunchTutorial,0);
	}

	public static void setShootingTutorial()
	{
		PlayerPrefs.SetInt(ShootingTutorial,1);
	}
	
	public static int getShootingTutorial()
	{
		return PlayerPrefs.GetInt(ShootingTutorial,0);
	}

	public static int SelectedCharacter
	{
		get
		{
			// Writes a default of 0 on first read, so the key exists afterwards even if the setter
			// is never called.
			if (!PlayerPrefs.HasKey("SelectedCharacter")) PlayerPrefs.SetInt("SelectedCharacter", 0);
			selectedCharacter = PlayerPrefs.GetInt("SelectedCharacter");
			return selectedCharacter;
		}
		set
		{
			selectedCharacter = value;
			PlayerPrefs.SetInt("SelectedCharacter", selectedCharacter);
		}
	}
	public static bool IsCharacterUnlocked(int id)
	{
		// initialize the array
		if (!PlayerPrefs.HasKey("Player0"))
		{
			// Seeds all fifteen keys from the array defaults only when "Player0" is absent, that
			// is, before anything has been saved.
			for (int i = 0; i < unlockedCharacters.Length; ++i) PlayerPrefs.SetInt("Player" + i, (unlockedCharacters[i] ? 1 : 0));
		}

		// load the array
		for (int i = 0; i < unlockedCharacters.Length; ++i)
		{
			unlockedCharacters[i] = PlayerPrefs.GetInt("Player" + i) == 1;
		}

		// Returns the freshly reloaded value, so unlocks saved elsewhere are seen.
		return unlockedCharacters[id];
	}
	public static void UnlockCharacter(int id)
	{
		// Sets the flag in memory, then persists every entry of the array, not only this id.
		unlockedCharacters[id] = true;

		// save the array
		for (int i = 0; i < unlockedCharacters.Length; ++i) PlayerPrefs.SetInt("Player" + i, (unlockedCharacters[i] ? 1 : 0));
	}
	public static bool HasBeenThroughTutorial
	{
		get
		{
			// Stored as 1 or 0. Any value other than 1 reads as false.
			if (!PlayerPrefs.HasKey("has_been_through_tutorial")) PlayerPrefs.SetInt("has_been_through_tutorial", 0);
			hasBeenThroughTutorial = PlayerPrefs.GetInt("has_been_through_tutorial") == 1;
			return hasBeenThroughTutorial;
		}
		set
		{
			hasBeenThroughTutorial = value;
			PlayerPrefs.SetInt("has_been_through_tutorial", (hasBeenThroughTutorial ? 1 : 0));
		}
	}
}
