/*
 * Sets up and runs one driving session from choices saved in PlayerPrefs by the menu scene. Start
 * reads the game mode, selected level, car and sound setting. It then turns on the matching car,
 * level object, start point, objective text and scenery. Play begins frozen with Time.timeScale at
 * 0, and the start, pause, settings, fail and tutorial screens all work by switching that shared
 * scale between 0 and 1. The tutorial is a chain of coroutines that OKButton advances one step at
 * a time. The exit buttons restore time to 1 and load the MainMenu scene, where GameManagerGP
 * writes the keys read here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.AI;
using System.Linq;

public class GameManagerGP : MonoBehaviour {
    public Skybox skybox;
    public Material[] skyboxMAt;

    /// <summary>
    /// Cars indexed by the car key; Start turns on only the one whose index matches from 0 to 6, so
    /// at least seven entries are needed.
    /// </summary>
    public GameObject[] PlayersArray;
    public GameObject Gas;
    public GameObject brake;
    /// <summary>
    /// Coins earned in this session; Start resets it to 0 and the inspector hides it.
    /// </summary>
    [HideInInspector]
    public int MyCoins;

    public GameObject GameCompletePanel;
    public GameObject GamePausedPanel;
    public GameObject GameFailPanel;
    public GameObject StartPanel;
    public GameObject LoadingPanel;

    /// <summary>
    /// Objective texts in one flat array: 0 to 49 belong to career levels and 50 to free drive. The
    /// beginner, medium and expert quick race tiers start at 51, 57 and 63, the offsets Start adds
    /// to the stored level index.
    /// </summary>
    public string[] objectiveTextStrings;
    public Text StartMissionText;
    GameObject player;
    /// <summary>
    /// Spawn points in one flat array: 0 to 49 match the career levels, and the beginner, medium
    /// and expert tiers start at 50, 56 and 62. Free drive reuses 0, 5 and 20.
    /// </summary>
    public Transform[] StartingPositions;

    /// <summary>
    /// Career level objects, indexed by the unlocklevel key; BeginnerLevels, MediumLevels and
    /// ExpertLevels play the same role for the three quick race tiers.
    /// </summary>
    public GameObject[] Levels;
    public GameObject[] BeginnerLevels;
    public GameObject[] MediumLevels;
    public GameObject[] ExpertLevels;

    public RCC_MobileButtons rccMobileButtonsScript;
    public GameObject settingsPanel;

    public GameObject RaceDemo, BrakeDemo, MovementDemo, NitroDemo, NitroStatusDemo, SettingDemo, pauseDemo;
    /// <summary>
    /// Three scenery roots indexed 0 to 2; Start turns one on to match the level, tier or free
    /// drive choice.
    /// </summary>
    public GameObject[] Env;
    /// <summary>
    /// Copy of the unlocklevel key, used in Start for the skybox and the career scenery choice.
    /// </summary>
    public int curLevel;

    void Start() {
        Time.timeScale = 1;
        curLevel = PlayerPrefs.GetInt("unlocklevel");
        // Skybox by level band: level 7 gets material 0, level 22 gets material 1 and level 35
        // gets material 2, so skyboxMAt needs three entries.
        if (curLevel < 15) {
            RenderSettings.skybox = skyboxMAt[0];
        }
        else if (curLevel < 30 && curLevel >= 15) {
            RenderSettings.skybox = skyboxMAt[1];
        }
        else if (curLevel >= 30) {
            RenderSettings.skybox = skyboxMAt[2];
        }
        // Holds the scene still behind the start panel until startButton sets the scale back to 1.
        Time.timeScale = 0;
        StartPanel.SetActive(true);
        MyCoins = 0;
        // demo stays 0 until the first tutorial OK, so a new save sees the tutorial. Time is
        // frozen here and WaitForSeconds counts scaled time, so the routine's two second wait only
        // starts once play begins.
        if (PlayerPrefs.GetInt("demo", 0) == 0) {
            StartCoroutine(DemoRaceRoutine());
        }

        // Sound 1 means muted and 0 means audible; only AudioSources on active objects at this
        // moment are changed.
        AudioSource[] audioSourceObjects = FindObjectsOfType<AudioSource>();               // For muting And unmuting the sound            
        if (PlayerPrefs.GetInt("Sound", 0) == 0) {
            foreach (AudioSource audioSourceObject in audioSourceObjects) {
                audioSourceObject.mute = false;
            }
        }
        else if (PlayerPrefs.GetInt("Sound", 0) == 1) {
            foreach (AudioSource audioSourceObject in audioSourceObjects) {
                audioSourceObject.mute = true;
            }
        }
        // Only the car whose index equals the car key is activated and kept in player, the object
        // every placement below moves.
        for (int i = 0; i <= 6; i++) {
            if (PlayerPrefs.GetInt("car", 0) == i) {
                PlayersArray[i].SetActive(true);
                player = PlayersArray[i];
            }
        }

        if (PlayerPrefs.GetInt("GameMode") == 0)            //career mode
        {
            // Only the iteration equal to unlocklevel does any work: for level 3 it shows
            // objective 3, activates Levels[3] and moves the car to StartingPositions[3].
            for (int i = 0; i <= 49; i++) {
                if (PlayerPrefs.GetInt("unlocklevel", 0) == i) {
                    StartMissionText.text = objectiveTextStrings[i];
                    Levels[i].SetActive(true);
                    player.transform.position = StartingPositions[i].position;
                    player.transform.rotation = StartingPositions[i].rotation;
                }
            }
            // Scenery repeats in blocks of five levels. For example, level 12 falls in 10 to 14
            // and gets Env[0], while level 22 falls in 20 to 24 and gets Env[2].
            if (curLevel <= 4 || (curLevel > 9 && curLevel <= 14) || (curLevel > 24 && curLevel <= 29) || (curLevel > 39 && curLevel <= 44)) {
                Env[0].SetActive(true);
            }
            else if ((curLevel > 4 && curLevel <= 9) || (curLevel > 14 && curLevel <= 19) || (curLevel > 29 && curLevel <= 34) || (curLevel > 44 && curLevel <= 49)) {
                Env[1].SetActive(true);
            }
            else if ((curLevel > 19 && curLevel <= 24) || (curLevel > 34 && curLevel <= 39)) {
                Env[2].SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("GameMode") == 1)   // Quick race mode
        {
            if (PlayerPrefs.GetInt("QuickRaceMode") == 0)       // Beginner mode
            {
                // Only the index equal to unlocklevel1 is used; beginner level 2, for example,
                // reads objective 53 and start point 52, with scenery 0 for the whole tier.
                for (int i = 0; i <= 68; i++) {
                    if (PlayerPrefs.GetInt("unlocklevel1", 0) == i) {
                        StartMissionText.text = objectiveTextStrings[i + 51];
                        BeginnerLevels[i].SetActive(true);
                        player.transform.position = StartingPositions[i + 50].position;
                        player.transform.rotation = StartingPositions[i + 50].rotation;
                    }
                }
                Env[0].SetActive(true);
            }
            else if (PlayerPrefs.GetInt("QuickRaceMode") == 1)  // Medium mode
            {
                // Same pattern with unlocklevel2: medium level 2 reads objective 59 and start
                // point 58, with scenery 1.
                for (int i = 0; i <= 68; i++) {
                    if (PlayerPrefs.GetInt("unlocklevel2", 0) == i) {
                        StartMissionText.text = objectiveTextStrings[i + 57];
                        MediumLevels[i].SetActive(true);
                        player.transform.position = StartingPositions[i + 56].position;
                        player.transform.rotation = StartingPositions[i + 56].rotation;
                    }
                }
                Env[1].SetActive(true);
            }
            else if (PlayerPrefs.GetInt("QuickRaceMode") == 2)      // Expert mode
            {
                // Same pattern with unlocklevel3: expert level 2 reads objective 65 and start
                // point 64, with scenery 2.
                for (int i = 0; i <= 68; i++) {
                    if (PlayerPrefs.GetInt("unlocklevel3", 0) == i) {
                        StartMissionText.text = objectiveTextStrings[i + 63];
                        ExpertLevels[i].SetActive(true);
                        player.transform.position = StartingPositions[i + 62].position;
                        player.transform.rotation = StartingPositions[i + 62].rotation;
                    }
                }
                Env[2].SetActive(true);
            }
        }
        else if (PlayerPrefs.GetInt("GameMode") == 2)           // free drive mode
        {
            // Free drive turns on no level object. FreeDriveLevel 0, 1 or 2 reuses career start
            // point 0, 5 or 20 with scenery 0, 1 or 2.
            StartMissionText.text = objectiveTextStrings[50];
            if (PlayerPrefs.GetInt("FreeDriveLevel") == 0) {
                player.transform.position = StartingPositions[0].position;
                player.transform.rotation = StartingPositions[0].rotation;
                Env[0].SetActive(true);
            }
            else if (PlayerPrefs.GetInt("FreeDriveLevel") == 1) {
                player.transform.position = StartingPositions[5].position;
                player.transform.rotation = StartingPositions[5].rotation;
                Env[1].SetActive(true);
            }
            else if (PlayerPrefs.GetInt("FreeDriveLevel") == 2) {
                player.transform.position = StartingPositions[20].position;
                player.transform.rotation = StartingPositions[20].rotation;
                Env[2].SetActive(true);
            }
        }
    }

    void Update() {                                       // For pausing game
        // Escape toggles the pause panel while play runs; over a screen that froze play (start,
        // fail, settings) it opens nothing. Only one branch runs per frame, so a single press
        // opens or closes it but never both.
        if (GamePausedPanel.activeInHierarchy == false) {
            if (Input.GetKeyDown(KeyCode.Escape) && Time.timeScale != 0) {
                GamePausedPanel.SetActive(true);
                Time.timeScale = 0;
            }
        }
        else if (GamePausedPanel.activeInHierarchy == true && Input.GetKeyDown(KeyCode.Escape)) {
            GamePausedPanel.SetActive(false);
            Time.timeScale = 1;
        }
    }

    public IEnumerator PanelDelay()
    {
        // Hides the pedal buttons at once. After 1.5 seconds of game time it mutes every active
        // audio source, shows the fail panel and freezes time; the wait stalls while time is
        // paused.
        brake.SetActive(false);
        Gas.SetActive(false);
        yield return new WaitForSeconds(1.5f);
        AudioSource[] audioSourceObjects = FindObjectsOfType<AudioSource>();
        foreach (AudioSource audioSourceObject in audioSourceObjects) {
            audioSourceObject.mute = true;
        }
        GameFailPanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void RestartButton()                     // For restarting level
    {
        // Time.timeScale is global and is not reset by a scene load, so it goes back to 1 before
        // leaving or the next scene would start frozen.
        Time.timeScale = 1;
        LoadingPanel.SetActive(true);

        // RestartButton and NextButton do the same thing: they store next as 1 and load the menu.
        PlayerPrefs.SetInt("next", 1);
        SceneManager.LoadScene("MainMenu");
    }
    public void NextButton()                        // For going to new level
    {
        Time.timeScale = 1;
        LoadingPanel.SetActive(true);

        PlayerPrefs.SetInt("next", 1);
        SceneManager.LoadScene("MainMenu");
    }
    public void MainmenuButton()                 // for going to mainmenu scene
    {
        // Unlike the restart and next buttons, this one leaves the next key as it was.
        Time.timeScale = 1;
        LoadingPanel.SetActive(true);

        SceneManager.LoadScene("MainMenu");
    }
    public void ResumeButton()                   // For resuming from pause mode
    {
        GamePausedPanel.SetActive(false);
        Time.timeScale = 1;
    }
    public void PauseGameButton()                // For pausing Game
    {
        GamePausedPanel.SetActive(true);
        Time.timeScale = 0;
    }
    public void startButton()
    {
        // Unfreezing here also lets the first tutorial coroutine's timer start counting.
        Time.timeScale = 1;                // For start Game
        StartPanel.SetActive(false);
    }
    public void My_levelsGet()                   // For Unlocking levels          
    {
        Time.timeScale = 1;
        // Each call adds one to the unlock counter, which the menu's QuickPlayPress checks; after
        // 14 increments from a fresh save, quick play opens.
        PlayerPrefs.SetInt("unlock", PlayerPrefs.GetInt("unlock", 0) + 1);
        PlayerPrefs.SetInt("level", 1);

        LoadingPanel.SetActive(true);
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// ////////////////////////////////////) CONTROLLER SETTINGS PANEL /////////////////////////////////////////////////////////
    /// </summary>
    public void SettingsBtn() {
        // Freezes play under the controller choice panel; each of the three choices below
        // unfreezes it and closes the panel.
        settingsPanel.SetActive(true);
        Time.timeScale = 0;
    }
    public void tilt() {
        Time.timeScale = 1;
        // The code passed differs per button: tilt passes 1, steering passes 2 and arrowbuttons
        // passes 0.
        rccMobileButtonsScript.ChangeController(1);
        settingsPanel.SetActive(false);
    }
    public void steering() {
        Time.timeScale = 1;
        rccMobileButtonsScript.ChangeController(2);
        settingsPanel.SetActive(false);
    }
    public void arrowbuttons() {
        Time.timeScale = 1;
        rccMobileButtonsScript.ChangeController(0);
        settingsPanel.SetActive(false);

    }

    public IEnumerator DemoRaceRoutine()
    {
        // Waits two seconds of game time, which only pass after the start panel is closed, then
        // freezes play behind the first tutorial panel.
        yield return new WaitForSeconds(2f);
        RaceDemo.SetActive(true);
        Time.timeScale = 0;
    }

    public IEnumerator DemoBrakeRoutine()
    {
        // Each later step waits three seconds of game time after the previous OK, then shows its
        // panel and freezes again.
        yield return new WaitForSeconds(3f);
        BrakeDemo.SetActive(true);
        Time.timeScale = 0;
    }

    public IEnumerator DemoMovementRoutine()
    {
        yield return new WaitForSeconds(3f);
        MovementDemo.SetActive(true);
        Time.timeScale = 0;
    }
    public IEnumerator DemoNitroRoutine()
    {
        yield return new WaitForSeconds(3f);
        NitroDemo.SetActive(true);
        Time.timeScale = 0;
    }
    public IEnumerator DemoNitroStatusRoutine()
    {
        yield return new WaitForSeconds(3f);
        NitroStatusDemo.SetActive(true);
        Time.timeScale = 0;
    }
    public IEnumerator DemoSettingRoutine()
    {
        yield return new WaitForSeconds(3f);
        SettingDemo.SetActive(true);
        Time.timeScale = 0;
    }
    public IEnumerator DemopauseRoutine()
    {
        yield return new WaitForSeconds(3f);
        pauseDemo.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Moves the tutorial forward one step, in this order: race, brake, movement, nitro, nitro
    /// status, setting, pause. The first OK stores demo as 1; the OK on the pause step ends it.
    /// </summary>
    public void OKButton()
    {
        // Unfreezing first lets the next step's wait count down. The checks run in tutorial order,
        // and only the first active panel found is handled.
        Time.timeScale = 1;
        if (RaceDemo.activeInHierarchy) {
            PlayerPrefs.SetInt("demo", 1);
            RaceDemo.SetActive(false);
            StartCoroutine(DemoBrakeRoutine());
        }
        else if (BrakeDemo.activeInHierarchy) {
            BrakeDemo.SetActive(false);
            StartCoroutine(DemoMovementRoutine());
        }
        else if (MovementDemo.activeInHierarchy) {
            MovementDemo.SetActive(false);
            StartCoroutine(DemoNitroRoutine());
        }
        else if (NitroDemo.activeInHierarchy) {
            NitroDemo.SetActive(false);
            StartCoroutine(DemoNitroStatusRoutine());
        }
        else if (NitroStatusDemo.activeInHierarchy) {
            NitroStatusDemo.SetActive(false);
            StartCoroutine(DemoSettingRoutine());
        }
        else if (SettingDemo.activeInHierarchy) {
            SettingDemo.SetActive(false);
            StartCoroutine(DemopauseRoutine());
        }
        else if (pauseDemo.activeInHierarchy) {
            pauseDemo.SetActive(false);
        }
    }

    public void RevivePress()                    // For Revive player after death
    {
        // Finds the first active PlayerManager in the scene and calls Revive on it.
        FindObjectOfType<PlayerManager>().Revive();
    }
    public void MoreGames() {
        // Opens a store page outside the app; RateUs below does the same with another page.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=DREAM+HUNTERS");
    }
    public void RateUs() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElteLin.OffroadParadoImpossibleTracks");
    }
}
