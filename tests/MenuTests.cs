/*
 * Exercises the splash and main-menu scenes: splash timing, the sound key, the coin text,
 * navigation and quitting, store links, and the career, quick-race and free-drive choices with the
 * keys each one saves. Each test starts from empty prefs. It loads a scene with Load, which also
 * runs one frame, then sends click, key and wait commands. Results are read from shown objects,
 * prefs and the engine's log.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void SplashOpensTheMenuAfterThreeSeconds()
    {
        Load(0);
        // The splash holds for three seconds: still Splash at 2.9 s, MainMenu once 0.1 s more
        // passes.
        Run("wait 2.9");
        Assert.Equal("Splash", Engine.sceneName);
        Run("wait 0.1");
        Assert.Equal("MainMenu", Engine.sceneName);
    }

    [Fact]
    public void SoundButtonFlipsTheKeyMuteAndSprite()
    {
        Load(1);
        // Sound 1 means muted. The first click saves 1, mutes the source and shows the off sprite,
        // and the second click reverses all three.
        Run("click GameManagerMM.SoundOnOff");
        Assert.Equal(1, Pref("Sound"));
        Assert.True(Find("GameManager").GetComponent<AudioSource>().mute);
        Assert.Equal("SoundOffSprite", Find("Sound").GetComponent<Image>().sprite.name);
        Run("click GameManagerMM.SoundOnOff");
        Assert.Equal(0, Pref("Sound"));
        Assert.False(Find("GameManager").GetComponent<AudioSource>().mute);
        Assert.Equal("SoundOnSprite", Find("Sound").GetComponent<Image>().sprite.name);
    }

    [Theory]
    [InlineData(1, "GameManager")]
    [InlineData(2, "Music")]
    public void EachSceneAppliesTheSoundKeyAtItsStart(int scene, string source)
    {
        PlayerPrefs.SetInt("Sound", 1);
        Load(scene);
        Assert.True(Find(source).GetComponent<AudioSource>().mute);
        PlayerPrefs.SetInt("Sound", 0);
        // Muting by hand before the reload means the next assertion passes only if the start
        // applies Sound 0, not if a leftover value remains.
        Find(source).GetComponent<AudioSource>().mute = true;
        Load(scene);
        Assert.False(Find(source).GetComponent<AudioSource>().mute);
    }

    [Fact]
    public void CoinTextFollowsTheSavedCoins()
    {
        Load(1);
        // The coins change after the scene started, so the text must be refreshed in the frame the
        // wait runs, not only at start.
        PlayerPrefs.SetInt("coins", 1234);
        Run("wait 0.02");
        Assert.Equal("1234", Text("Coins"));
    }

    [Fact]
    public void MenuNavigationAndQuit()
    {
        Load(1);
        Run("click GameManagerMM.playButton");
        Assert.True(Shown("Garage") && !Shown("MainMenu"));
        Run("click GameManagerMM.BackButton");
        Assert.True(Shown("MainMenu") && !Shown("Garage"));
        Run("click GameManagerMM.CareerMode", "click GameManagerMM.BackButton");
        Assert.True(Shown("MainMenu") && !Shown("LevelSelection"));
        Run("click GameManagerMM.QuitButton");
        Assert.True(Shown("Quit") && !Shown("MainMenu"));
        Run("click GameManagerMM.QuitNo");
        Assert.True(Shown("MainMenu") && !Shown("Quit"));
        Run("key Escape");
        Assert.True(Shown("Quit") && !Shown("MainMenu"));
        Run("key Escape");
        Assert.True(Shown("MainMenu") && !Shown("Quit"));
        Run("click GameManagerMM.QuitYes");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void StoreLinksOpenTheStoreAddresses()
    {
        Load(1);
        Run("click GameManagerMM.RateUs", "click GameManagerMM.moreGames");
        Race(0, 0);
        Run("click GameManagerGP.RateUs", "click GameManagerGP.MoreGames");
        var opened = log.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: https://")).ToList();
        Assert.Equal(4, opened.Count);
        Assert.Equal(opened[0], opened[2]);
        Assert.Equal(opened[1], opened[3]);
        Assert.NotEqual(opened[0], opened[1]);
    }

    [Fact]
    public void CareerLevelChoiceUnlocksButtonsAndSavesTheLevel()
    {
        PlayerPrefs.SetInt("unlock", 3);
        Load(1);
        Run("click GameManagerMM.CareerMode");
        Assert.Equal(0, Pref("GameMode"));
        // With unlock 3, Level4 is enabled and Level5 is not, so the last open button is the key
        // plus one.
        Assert.True(Find("Level4").GetComponent<Button>().interactable && Shown("Level4Num"));
        Assert.False(Find("Level5").GetComponent<Button>().interactable);
        Assert.False(Shown("Level5Num"));
        // Button Level10 saves 9 because buttons count from one and the saved level from zero,
        // whereas SelectLevel saves its argument as given.
        Run("click GameManagerMM.Level10");
        Assert.Equal(9, Pref("unlocklevel"));
        Assert.True(Shown("Garage") && !Shown("LevelSelection"));
        Run("click GameManagerMM.SelectLevel 3");
        Assert.Equal(3, Pref("unlocklevel"));
    }

    [Fact]
    public void QuickRaceNeedsFourteenUnlocksAndSavesTheDifficultyAndLevel()
    {
        // Quick race opens only from unlock 14; at 13 the Warning panel shows instead.
        PlayerPrefs.SetInt("unlock", 13);
        PlayerPrefs.SetInt("unlock2", 2);
        Load(1);
        Run("click GameManagerMM.QuickPlayPress");
        Assert.True(Shown("Warning") && !Shown("QuickPlay"));
        PlayerPrefs.SetInt("unlock", 14);
        Run("click GameManagerMM.QuickPlayPress");
        Assert.True(Shown("QuickPlay"));
        Assert.Equal(1, Pref("GameMode"));
        // unlock2 at 2 enables Medium3 but not Medium4, the same key-plus-one rule as the career
        // buttons.
        Assert.True(Find("Medium3").GetComponent<Button>().interactable);
        Assert.False(Find("Medium4").GetComponent<Button>().interactable || Shown("Medium4Num"));
        Run("click GameManagerMM.ExpertMode");
        Assert.Equal(2, Pref("QuickRaceMode"));
        Run("click GameManagerMM.MediumMode");
        Assert.Equal(1, Pref("QuickRaceMode"));
        // Beginner, Medium and Expert save QuickRaceMode 0, 1 and 2, and each Select…Level button
        // writes its own key: unlocklevel1, 2 or 3.
        Run("click GameManagerMM.BeginnerMode", "click GameManagerMM.SelectBeginnerLevel 4",
            "click GameManagerMM.SelectMediumLevel 2", "click GameManagerMM.SelectExpertLevel 5");
        Assert.Equal(new[] { 0, 4, 2, 5 }, new[] { Pref("QuickRaceMode"), Pref("unlocklevel1"), Pref("unlocklevel2"), Pref("unlocklevel3") });
        Assert.True(Shown("Garage"));
    }

    [Fact]
    public void FreeDriveSavesTheArea()
    {
        Load(1);
        Run("click GameManagerMM.FreeMode");
        Assert.Equal(2, Pref("GameMode"));
        Assert.True(Shown("FreeRace"));
        Run("click GameManagerMM.FreeDriveButton 1");
        Assert.Equal(1, Pref("FreeDriveLevel"));
        Assert.True(Shown("Garage") && !Shown("MainMenu"));
    }

    [Fact]
    public void ResetProgressWipesEveryKey()
    {
        PlayerPrefs.SetInt("coins", 500);
        PlayerPrefs.SetInt("unlock", 7);
        Load(1);
        Run("click GameManagerMM.playerprefsdelete");
        Assert.Empty(PlayerPrefs.entries);
    }

    [Fact]
    public void UnlockALevelFromTheMenuAndFromTheFailPanel()
    {
        Load(1);
        Run("click GameManagerMM.My_levelsGet");
        Assert.Equal(1, Pref("unlock"));
        // Two MainMenu loads are logged: one from Load(1) and one from the reload that
        // My_levelsGet triggers after raising unlock from 0 to 1.
        Assert.Equal(2, log.ToString().Split('\n').Count(l => l.StartsWith("Scene loaded: MainMenu")));
        Race(0, 0);
        // The fall fails the race, and 1.5 s later the fail panel has frozen time. The race
        // scene's My_levelsGet then raises unlock again, unfreezes time and returns to the menu.
        Run("enter Car0 Env0Fall", "wait 1.5");
        Assert.Equal(0, Time.timeScale);
        Run("click GameManagerGP.My_levelsGet");
        Assert.Equal(2, Pref("unlock"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("MainMenu", Engine.sceneName);
    }
}
