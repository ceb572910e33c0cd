/*
 * Checks the splash scene's timed loading label and its switch to the menu. Also checks that a
 * character selection and unlocks stored through PreferenceManager survive an engine reset once
 * PlayerPrefs is saved.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashCountsUpThenLoadsTheMenuAfterFiveSeconds()
    {
        Engine.LoadScene(Scenes.First);
        Text label = GameObject.Find("LoadingLabel").GetComponent<Text>();
        Commands.Wait(1);
        // The label rises 20 points per second: 1 s of game time gives 20 %, and 3 s gives 60 %.
        Assert.Equal("Loading 20 %", label.text);
        Commands.Wait(2);
        Assert.Equal("Loading 60 %", label.text);
        Commands.Wait(1.9f);
        // At 4.9 s the first scene is still active, and by 5.1 s the menu has loaded.
        Assert.Equal(Scenes.First, Engine.ActiveScene);
        Commands.Wait(0.2f);
        Assert.Equal("Menu", Engine.ActiveScene);
    }

    [Fact]
    public void SelectionAndUnlocksSurviveAReloadOfThePrefsFile()
    {
        Assert.False(PlayerPrefs.HasKey("SelectedCharacter"));
        Assert.Equal(0, PreferenceManager.SelectedCharacter);
        // Reading SelectedCharacter when the key is absent returns 0 and also writes the key.
        Assert.True(PlayerPrefs.HasKey("SelectedCharacter"));
        Assert.True(PreferenceManager.IsCharacterUnlocked(0));
        Assert.False(PreferenceManager.IsCharacterUnlocked(14));

        PreferenceManager.UnlockCharacter(14);
        PreferenceManager.SelectedCharacter = 14;
        // The values are saved before the reset so that the reload reads them back.
        PlayerPrefs.Save();
        Engine.Reset();

        Assert.Equal(14, PreferenceManager.SelectedCharacter);
        Assert.True(PreferenceManager.IsCharacterUnlocked(14));
        Assert.True(PreferenceManager.IsCharacterUnlocked(0));
        // Unlocking index 14 leaves index 13 locked.
        Assert.False(PreferenceManager.IsCharacterUnlocked(13));
    }
}
