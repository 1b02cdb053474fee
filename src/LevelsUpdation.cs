/*
 * On enable, buttons up to the saved "unlock" index become interactable, and the rest have their
 * first child hidden. The default of 0 still enables the first button.
 */
using UnityEngine;

public class LevelsUpdation : MonoBehaviour
{

    public GameObject[] levelButtons;

    void OnEnable()
    {
        

        for (int i = 0; i < levelButtons.Length; i++)
        {
            if (i <= PlayerPrefs.GetInt("unlock", 0))
            {
                levelButtons[i].GetComponent<UnityEngine.UI.Button>().interactable = true; 
                

            }

            else
            {
                levelButtons[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }
    }

}
