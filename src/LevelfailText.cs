/*
 * When the panel is enabled, picks the level-fail message from FailTextStrings using the saved
 * "unlocklevel" index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelfailText : MonoBehaviour {

    public GameManagerGP GameManagerGPScript;
    public string[] FailTextStrings;
    public Text failText;
    public GameObject skipLevelButton;

    void OnEnable()
    {
        for (int i = 0; i < FailTextStrings.Length; i++)
        {
            if (PlayerPrefs.GetInt("unlocklevel", 0) == i)
            {
                failText.text = FailTextStrings[i];
            }
        }

        // At unlocklevel 10, the skip button is hidden and a bonus of ten times the run's coins is
        // shown and added to the balance. For example, 12 coins adds 120.
        if (PlayerPrefs.GetInt("unlocklevel", 0) == 10)
        {
            skipLevelButton.SetActive(false);

            failText.text = "You have collected " + GameManagerGPScript.MyCoins +  "coins. Your bonus is " + GameManagerGPScript.MyCoins * 10;

            PlayerPrefs.SetInt("coins", (PlayerPrefs.GetInt("coins", 0) + (GameManagerGPScript.MyCoins * 10)));

           
        }

    }
}
