/*
 * Shows the pause message whose array index equals the saved "unlocklevel" value; if no index
 * matches, the text is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPauseText : MonoBehaviour
{
    public string[] PauseTextStrings;
    public Text pauseText;

    void OnEnable()
    {
        for (int i = 0; i < PauseTextStrings.Length; i++)
        {
            if (PlayerPrefs.GetInt("unlocklevel", 0) == i)
            {
                pauseText.text = PauseTextStrings[i];
            }
        }

    }
}
