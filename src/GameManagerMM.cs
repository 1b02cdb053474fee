/*
 * Runs the main menu: it restores the saved sound setting, keeps the coin count on screen,
 * switches panels and writes the PlayerPrefs keys that GameManagerGP reads when the race scene
 * starts. The usual flow picks a mode, writing GameMode 0, 1 or 2, then a level or tier, then
 * opens the garage panel. Level picks write unlocklevel, unlocklevel1, unlocklevel2 or
 * unlocklevel3, and free drive writes FreeDriveLevel. Quick play stays locked until the unlock
 * counter reaches 14. Most buttons first play the shared click clip through Asource.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameManagerMM : MonoBehaviour {
    public AudioSource Asource;
    public AudioClip Aclip;
    /// <summary>
    /// Panels switched on and off by the buttons; BackButton and the Escape handling read their
    /// active state to decide where to go.
    /// </summary>
    public GameObject MainMenuPanel, GaragePanel, QuickPlayPanel, FreeRacePanel, WarningPanel, LevelSelectionPanel, QuitPanel, notEnoughPricePanel;
    public GameObject sound;
    public Sprite soundOn;
    public Sprite soundOff;

    public GameObject Players;

    public Text CoinText1;
    public GameObject loadingScreen;

    void Start() {
        // Sound 1 means muted. Only the muted case changes the icon, so with sound on the sprite
        // set in the scene is left as it is.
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
            sound.GetComponent<Image>().sprite = soundOff;
        }
    }
    private void LateUpdate() {
        // Rereads the coins key every frame, so the label follows any change made elsewhere.
        CoinText1.text = "" + PlayerPrefs.GetInt("coins", 0);
        // Escape only toggles between the main menu and the quit panel; on any other panel it does
        // nothing.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (MainMenuPanel.activeInHierarchy) {
                QuitPanel.SetActive(true);
                MainMenuPanel.SetActive(false);
            }
            else if (QuitPanel.activeInHierarchy) {
                MainMenuPanel.SetActive(true);
                QuitPanel.SetActive(false);
            }
        }
    }
    public void SoundOnOff() {
        AudioSource[] audioSourceObjects = FindObjectsOfType<AudioSource>();
        // Flips the Sound key between 0 and 1 and applies it at once to every active AudioSource,
        // Asource included, and to the icon. The race scene reads the same key in its Start.
        if (PlayerPrefs.GetInt("Sound", 0) == 0) {
            PlayerPrefs.SetInt("Sound", 1);
            foreach (AudioSource audioSourceObject in audioSourceObjects) {
                audioSourceObject.mute = true;
            }
            sound.GetComponent<Image>().sprite = soundOff;
        }
        else if (PlayerPrefs.GetInt("Sound", 0) == 1) {
            PlayerPrefs.SetInt("Sound", 0);
            foreach (AudioSource audioSourceObject in audioSourceObjects) {
                audioSourceObject.mute = false;
            }
            sound.GetComponent<Image>().sprite = soundOn;
        }
    }
    public void playButton() {
        Asource.PlayOneShot(Aclip);
        GaragePanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }
    public void RateUs() {
        Asource.PlayOneShot(Aclip);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ElteLin.OffroadParadoImpossibleTracks");
    }
    public void QuitButton() {
        Asource.PlayOneShot(Aclip);
        QuitPanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }
    public void moreGames() {
        Asource.PlayOneShot(Aclip);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=DREAM+HUNTERS");
    }
    public void QuitYes() {
        Asource.PlayOneShot(Aclip);
        Application.Quit();
    }
    public void QuitNo() {
        Asource.PlayOneShot(Aclip);
        QuitPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
    }
    public void BackButton() {
        Asource.PlayOneShot(Aclip);
        // Checks run in this order, so when several panels are active only the first match closes.
        // The not enough price panel returns to the garage rather than the main menu.
        if (LevelSelectionPanel.activeInHierarchy) {
            MainMenuPanel.SetActive(true);
            LevelSelectionPanel.SetActive(false);
        }
        else if (GaragePanel.activeInHierarchy) {
            MainMenuPanel.SetActive(true);
            GaragePanel.SetActive(false);
        }
        else if (notEnoughPricePanel.activeInHierarchy) {
            GaragePanel.SetActive(true);
            notEnoughPricePanel.SetActive(false);
        }
    }
    public void Level1() {
        Asource.PlayOneShot(Aclip);
        // Level buttons store a zero based index: Level1 stores 0 and Level10 stores 9, the index
        // GameManagerGP uses for Levels and StartingPositions.
        PlayerPrefs.SetInt("unlocklevel", 0);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level2() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 1);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level3() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 2);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level4() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 3);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level5() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 4);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level6() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 5);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level7() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 6);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level8() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 7);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level9() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 8);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void Level10() {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel", 9);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void SelectLevel(int selectedLevel) {
        Asource.PlayOneShot(Aclip);
        // General form of the numbered level buttons, with the index passed in by the button.
        PlayerPrefs.SetInt("unlocklevel", selectedLevel);
        GaragePanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
    }
    public void SelectBeginnerLevel(int selectedLevel) {
        Asource.PlayOneShot(Aclip);
        // Writes the beginner tier index and opens the garage without closing any panel, unlike
        // SelectLevel. The medium and expert versions write unlocklevel2 and unlocklevel3 the same
        // way.
        PlayerPrefs.SetInt("unlocklevel1", selectedLevel);
        GaragePanel.SetActive(true);
    }
    public void SelectMediumLevel(int selectedLevel) {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel2", selectedLevel);
        GaragePanel.SetActive(true);
    }
    public void SelectExpertLevel(int selectedLevel) {
        Asource.PlayOneShot(Aclip);
        PlayerPrefs.SetInt("unlocklevel3", selectedLevel);
        GaragePanel.SetActive(true);
    }
    public void MyCoinsGet() {
    }
    public void My_levelsGet() {                   // For Unlocking levels          
        Time.timeScale = 1;
        // Same counter update as the race scene's version, but it reloads MainMenu without showing
        // a loading screen.
        PlayerPrefs.SetInt("unlock", PlayerPrefs.GetInt("unlock", 0) + 1);
        PlayerPrefs.SetInt("level", 1);

        SceneManager.LoadScene("MainMenu");
    }
    public void playerprefsdelete() {
        // Clears every saved key, including sound, coins, the unlock counter and the level picks,
        // so each falls back to its default when next read.
        PlayerPrefs.DeleteAll();
    }
    public void CareerMode() {
        PlayerPrefs.SetInt("GameMode", 0);
        LevelSelectionPanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }
    public void QuickPlayPress() {
        // With unlock at 13 only the warning panel shows. At 14 or more the quick play panel
        // opens, and GameMode is set to 1 only in that case.
        if (PlayerPrefs.GetInt("unlock", 0) >= 14) {
            QuickPlayPanel.SetActive(true);
            PlayerPrefs.SetInt("GameMode", 1);
        }
        else {
            WarningPanel.SetActive(true);
        }
    }
    public void FreeMode() {
        // Opens the free race panel with no unlock check, unlike QuickPlayPress.
        PlayerPrefs.SetInt("GameMode", 2);
        FreeRacePanel.SetActive(true);
    }
    public void FreeDriveButton(int FreeDriveLevel) {
        // In the race scene, values 0, 1 and 2 pick start point 0, 5 or 20 and scenery 0, 1 or 2.
        PlayerPrefs.SetInt("FreeDriveLevel", FreeDriveLevel);
        Asource.PlayOneShot(Aclip);
        GaragePanel.SetActive(true);
        MainMenuPanel.SetActive(false);
    }
    public void BeginnerMode() {
        // Tier choice read by the race scene: 0 is beginner, 1 medium and 2 expert. None of these
        // three methods changes a panel.
        PlayerPrefs.SetInt("QuickRaceMode", 0);
    }
    public void MediumMode() {
        PlayerPrefs.SetInt("QuickRaceMode", 1);
    }
    public void ExpertMode() {
        PlayerPrefs.SetInt("QuickRaceMode", 2);
    }

}
