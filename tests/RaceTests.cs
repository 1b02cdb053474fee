/*
 * Checks the race scene against the keys the menu saves: active car, level, scenery and sky, plus
 * pause, settings, tutorial, checkpoints, placing, prizes, unlocks, failing, revive, leaving and
 * the free-drive finish. Most tests set up through Race, which saves the mode keys, marks the
 * tutorial seen, loads scene 2 and presses start. Enter and hit commands then reach checkpoints
 * and obstacles, and results come from shown objects, prefs, texts and Time.timeScale.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Play
{
    static GameManagerGP Manager => Find("GameManager").GetComponent<GameManagerGP>();
    /// <summary>
    /// The names passed keep their order, so expected arrays follow that order.
    /// </summary>
    static string[] Visible(params string[] names) => names.Where(Shown).ToArray();

    [Fact]
    public void RaceSetUpPlacesTheSavedCarInTheChosenLevelFrozenUnderTheStartPanel()
    {
        PlayerPrefs.SetInt("car", 3);
        PlayerPrefs.SetInt("unlocklevel", 12);
        // demo 1 skips the tutorial, but start is not pressed, so the start panel stays up with
        // time at 0. Car 3 and level 12 select Car3, L12, objective text 12 and starting position
        // 12.
        PlayerPrefs.SetInt("demo", 1);
        Load(2);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { "StartPanel", "Car3", "L12", "Env0" }, Visible("StartPanel", "Car0", "Car3", "L11", "L12", "Env0", "Env1", "Env2"));
        Assert.Equal(Manager.objectiveTextStrings[12], Text("Objective"));
        Assert.Equal(Manager.StartingPositions[12].position, Find("Car3").transform.position);
        Assert.Equal("Sky0", RenderSettings.skybox.name);
        Run("click GameManagerGP.startButton");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("StartPanel"));
    }

    [Fact]
    public void SkyBandsAndSceneryBlocksFollowTheCareerLevel()
    {
        // Level 14 still has Sky0 and Env0 while 15 has Sky1; 22 keeps Sky1 with Env2; 30 and 45
        // share Sky2 with Env1.
        foreach (var (level, sky, env) in new[] { (14, "Sky0", "Env0"), (15, "Sky1", "Env1"), (22, "Sky1", "Env2"), (30, "Sky2", "Env1"), (45, "Sky2", "Env1") })
        {
            Race(0, level);
            Assert.Equal(sky, RenderSettings.skybox.name);
            Assert.Equal(env == null ? new string[0] : new[] { env }, Visible("Env0", "Env1", "Env2"));
        }
    }

    [Fact]
    public void QuickRaceDifficultiesReadTheirOwnTextsAndStartPoints()
    {
        // Each difficulty uses a block of six indexes from 50: the objective text is 50 + 6·mode +
        // 1 and the start is 50 + 6·mode. So Expert (2) reads text 63 and start 62.
        foreach (var (mode, prefix, text, start) in new[] { (0, "B", 51, 50), (1, "M", 57, 56), (2, "E", 63, 62) })
        {
            Race(1, 0, mode);
            Assert.Equal(new[] { prefix + "0", "Env" + mode }, Visible(prefix + "0", "L0", "Env0", "Env1", "Env2"));
            Assert.Equal(Manager.objectiveTextStrings[text], Manager.StartMissionText.text);
            Assert.Equal(Manager.StartingPositions[start].position, Find("Car0").transform.position);
        }
    }

    [Fact]
    public void FreeDriveAreasStartAtTheirOwnPointsWithNoArrow()
    {
        // Free-drive areas 0, 1 and 2 start at positions 0, 5 and 20; all show objective text 50
        // and hide L0 and the arrow.
        foreach (var (area, start) in new[] { (0, 0), (1, 5), (2, 20) })
        {
            Race(2, area);
            Assert.Equal(new[] { "Env" + area }, Visible("Env0", "Env1", "Env2", "L0"));
            Assert.Equal(Manager.objectiveTextStrings[50], Manager.StartMissionText.text);
            Assert.Equal(Manager.StartingPositions[start].position, Find("Car0").transform.position);
            Assert.False(Shown("Arrow"));
        }
    }

    [Fact]
    public void PauseByEscapeAndButtonsShowsTheLevelsPauseText()
    {
        Race(0, 3);
        Run("key Escape");
        Assert.True(Shown("PausePanel") && Time.timeScale == 0);
        // Level index 3 is shown as Level 4 because the pause text counts from one.
        Assert.Equal("Level 4: keep going", Text("PauseText"));
        Run("key Escape");
        Assert.True(!Shown("PausePanel") && Time.timeScale == 1);
        Run("click GameManagerGP.PauseGameButton");
        Assert.True(Shown("PausePanel") && Time.timeScale == 0);
        Run("click GameManagerGP.ResumeButton");
        Assert.True(!Shown("PausePanel") && Time.timeScale == 1);
    }

    [Fact]
    public void ControlsPanelPicksTheController()
    {
        Race(0, 0);
        foreach (var (choice, controller) in new[] { ("tilt", 1), ("steering", 2), ("arrowbuttons", 0) })
        {
            Run("click GameManagerGP.SettingsBtn");
            Assert.True(Shown("Settings") && Time.timeScale == 0);
            Run("click GameManagerGP." + choice);
            Assert.True(!Shown("Settings") && Time.timeScale == 1);
            Assert.Equal(controller, Find("MobileButtons").GetComponent<RCC_MobileButtons>().controllerType);
        }
    }

    [Fact]
    public void TutorialShowsEachStepInTurnOnTheFirstRaceOnly()
    {
        // demo is unset here, so the tutorial runs. The first panel appears 2 s after start and
        // each next one 3 s after the previous OK, with time at 0 while a panel shows. Every OK
        // saves demo 1, so the reload below shows no panel.
        Load(2);
        Run("click GameManagerGP.startButton", "wait 1.9");
        Assert.False(Shown("RaceDemo"));
        Run("wait 0.1");
        foreach (var panel in new[] { "RaceDemo", "BrakeDemo", "MovementDemo", "NitroDemo", "NitroStatusDemo", "SettingDemo", "PauseDemo" })
        {
            if (panel != "RaceDemo") Run("wait 3");
            Assert.True(Shown(panel), panel);
            Assert.Equal(0, Time.timeScale);
            Run("click GameManagerGP.OKButton");
            Assert.Equal(1, Pref("demo"));
            Assert.False(Shown(panel));
        }
        Run("wait 4");
        Assert.Equal(1, Time.timeScale);
        Load(2);
        Run("click GameManagerGP.startButton", "wait 4");
        Assert.False(Shown("RaceDemo"));
    }

    [Fact]
    public void CheckpointRaceOpensEachNextCheckpointAndFinishes()
    {
        Race(0, 0);
        Run("enter Car0 L0C0");
        Assert.Equal(new[] { "L0C1" }, Visible("L0C0", "L0C1", "L0C2"));
        Run("enter L0O1 L0C1");
        Assert.Equal(new[] { "L0C1", "L0C2" }, Visible("L0C0", "L0C1", "L0C2"));
        Run("enter Car0 L0C1", "enter Car0 L0C2", "enter Car0 L0C3");
        Assert.Equal("Pos : 1", Text("Position"));
        // Finishing slows time to 0.33, hides the driving buttons and mutes the car; the complete
        // panel comes only after the 3.1 s wait and then freezes time.
        Assert.Equal(0.33f, Time.timeScale);
        Assert.Empty(Visible("Gas", "Brake", "CompletePanel"));
        Assert.True(Find("Car0").GetComponent<AudioSource>().mute);
        Run("enter L0O2 L0C3", "wait 3.1");
        Assert.True(Shown("CompletePanel"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Find("L0C3").GetComponent<CheckPointsManager>().Is2ndPosAssign);
    }

    [Fact]
    public void PlaceAndPrizeFollowTheOpponentsAlreadyIn()
    {
        // Prizes by place are 3000, 2000, 1000 and 500. With before opponents in first, the player
        // takes place before + 1 and earns prizes[before]; before 2 gives "Pos : 3", "3rd
        // Position" and 1000 coins. Coins are reset each round so only one prize counts.
        var prizes = new[] { 3000, 2000, 1000, 500 };
        for (int before = 1; before <= 3; before++)
        {
            PlayerPrefs.SetInt("coins", 0);
            Race(0, 0);
            FinishRace("L0", before);
            Assert.Equal("Pos : " + (before + 1), Text("Position"));
            Assert.Equal(new[] { "2nd", "3rd", "4th" }[before - 1] + " Position", Text("WinText"));
            Assert.Equal(prizes[before], Pref("coins"));
            Assert.Equal(before == 1 ? new[] { "Star2", "Star3" } : new[] { "Star1", "Star2", "Star3" }, Visible("Star1", "Star2", "Star3"));
        }
    }

    [Fact]
    public void CollectingLevelsCountEachCheckpointTaken()
    {
        Race(0, 2);
        // On level 2, two of the player's own checkpoints plus one opponent's leave C3 open with
        // no result, while three of the player's own win first place.
        Run("enter Car0 L2C0", "enter L2O1 L2C1", "enter Car0 L2C2");
        Assert.True(Shown("L2C3") && !Shown("CompletePanel"));
        Race(0, 2);
        Run("enter Car0 L2C0", "enter Car0 L2C1", "enter Car0 L2C2", "wait 3.1");
        Assert.Equal("1st Position", Text("WinText"));
        Run("wait 3");
        Assert.Equal(0, Time.timeScale);
        Race(0, 2);
        // The third run spreads nine checkpoints over three opponents and the player and expects
        // second place. After each result, a further 3 s keeps time at 0.
        Run("enter L2O1 L2C0", "enter L2O1 L2C1", "enter L2O2 L2C2", "enter L2O2 L2C3", "enter L2O3 L2C4", "enter L2O3 L2C5",
            "enter Car0 L2C6", "enter Car0 L2C7", "enter L2O3 L2C8", "wait 3.1");
        Assert.Equal("2nd Position", Text("WinText"));
        Run("wait 3");
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void RaceResultPaysShowsAnAdAndUnlocksTheNextLevel()
    {
        Race(0, 0);
        FinishRace("L0", 0);
        Assert.Contains("Ad shown: interstitial", log.ToString());
        Assert.Equal("1st Position", Text("WinText"));
        Assert.Equal(" 3000", Text("RewardText"));
        Assert.Equal(3000, Pref("coins"));
        Assert.Equal(new[] { "Star3" }, Visible("Star1", "Star2", "Star3"));
        Assert.Equal(1, Pref("unlock"));
    }

    [Fact]
    public void UnlockGrowsOnlyWhenTheNewestLevelIsWon()
    {
        // Each row gives mode, difficulty, key, level, value before and value after. Winning level
        // 1 with the key at 1 raises it to 2, while career unlock 3, or quick level 0 with the key
        // at 1, stays unchanged.
        foreach (var (mode, quick, key, level, before, after) in new[] {
            (0, 0, "unlock", 1, 1, 2), (0, 0, "unlock", 1, 3, 3),
            (1, 0, "unlock1", 1, 1, 2), (1, 0, "unlock1", 0, 1, 1),
            (1, 1, "unlock2", 1, 1, 2), (1, 1, "unlock2", 0, 1, 1),
            (1, 2, "unlock3", 1, 1, 2), (1, 2, "unlock3", 0, 1, 1) })
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(key, before);
            Race(mode, level, quick);
            // Career levels are named L plus the level; otherwise B, M or E by difficulty plus the
            // level, so difficulty 2, level 1 gives E1.
            string name = mode == 0 ? "L" + level : "BME"[quick] + "" + level;
            FinishRace(name, 0);
            Assert.Equal(after, Pref(key));
            Assert.Equal(key == "unlock" ? after : 0, Pref("unlock"));
        }
    }

    [Fact]
    public void FailWhenObstacleHitsEmptyTheHealth()
    {
        Race(0, 3);
        // Nineteen rock hits still leave Gas shown and the twentieth hides the controls. The fail
        // panel follows 1.5 s later, not yet at 1.4, with Skip shown, time at 0 and music muted.
        for (int i = 0; i < 19; i++) Run("hit Car0 Env0Rock");
        Assert.True(Shown("Gas"));
        Run("hit Car0 Env0Rock");
        Assert.Empty(Visible("Gas", "Brake"));
        Run("wait 1.4");
        Assert.False(Shown("FailPanel"));
        Run("wait 0.1");
        Assert.True(Shown("FailPanel") && Shown("Skip") && Time.timeScale == 0);
        Assert.True(Find("Music").GetComponent<AudioSource>().mute);
        Assert.Equal("Level 4 failed", Text("FailText"));
    }

    [Fact]
    public void FallZoneFailsAndLevelTenPaysTheCoinBonusWithoutSkip()
    {
        Race(0, 10);
        // On level 10 the fall fails the race without Skip and pays 10 per coin collected: 2 × 10
        // = 20, both shown and saved.
        Run("enter Car0 Env0Coin0", "enter Car0 Env0Coin1", "enter Car0 Env0Fall", "wait 1.5");
        Assert.True(Shown("FailPanel") && !Shown("Skip"));
        Assert.Equal("You have collected 2coins. Your bonus is 20", Text("FailText"));
        Assert.Equal(20, Pref("coins"));
    }

    [Fact]
    public void ReviveReturnsTheCarToTheLastCheckpointAndHoldsItOneSecond()
    {
        Race(0, 0);
        Run("enter Car0 L0C0");
        // Moving the car by hand makes the revive return it to (0, 0, 100). Its body stays
        // kinematic for one second: still at 0.98 s, released at 1.0 s.
        Find("Car0").transform.position = new Vector3(5, 5, 5);
        Run("click GameManagerGP.RevivePress");
        Assert.Equal(new Vector3(0, 0, 100), Find("Car0").transform.position);
        Assert.True(Find("Car0").GetComponent<Rigidbody>().isKinematic);
        Run("wait 0.98");
        Assert.True(Find("Car0").GetComponent<Rigidbody>().isKinematic);
        Run("wait 0.02");
        Assert.False(Find("Car0").GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void LeavingARaceLoadsTheMenuUnfrozen()
    {
        foreach (var (button, next) in new[] { ("MainmenuButton", 0), ("RestartButton", 1), ("NextButton", 1) })
        {
            // next is reset each round; MainmenuButton leaves it 0 while Restart and Next save 1,
            // and all three reach MainMenu with time at 1.
            PlayerPrefs.SetInt("next", 0);
            Race(0, 0);
            Run("click GameManagerGP.PauseGameButton", "click GameManagerGP." + button);
            Assert.Equal("MainMenu", Engine.sceneName);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(next, Pref("next"));
        }
    }

    [Fact]
    public void FreeDriveFinishCountsTheCoinsAndPaysTheBonus()
    {
        Race(2, 1);
        // Collected coins disappear, leaving Env1Coin1. The bonus panel comes between 9 and 9.2 s
        // after the finish zone, and 2 coins pay 20.
        Run("enter Car0 Env1Coin0", "enter Car0 Env1Coin2");
        Assert.Equal(new[] { "Env1Coin1" }, Visible("Env1Coin0", "Env1Coin1", "Env1Coin2"));
        Run("enter Car0 Env1Finish", "wait 9");
        Assert.False(Shown("CompletePanel2"));
        Run("wait 0.2");
        Assert.True(Shown("CompletePanel2") && Time.timeScale == 0);
        Assert.Equal("You have collected 2coins. Your bonus is 20", Text("BonusText"));
        Assert.Equal(20, Pref("coins"));
    }
}
