/*
 * When the results panel is enabled, this shows an ad unless the saved "NoAds" flag is 1, reads
 * the finishing position from the scene's CheckPointsManager, adds a coin reward for that position
 * and updates the labels and stars. It then advances one saved unlock counter, chosen by
 * "GameMode" and "QuickRaceMode". DoubleCoins relies on the Pos cached by OnEnable, so it must run
 * after the panel is enabled. The ad result handler in UnityAdsForAdvertisment calls it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PointsUpdation : MonoBehaviour {

    public GameManagerGP GameManagerGPScript;

	public Text winningText;
    public Text RewardText;
    public GameObject[] Stars;

    /// <summary>
    /// Finishing position cached for DoubleCoins; any value outside 1 to 4 gives no coins and
    /// leaves the labels unchanged.
    /// </summary>
    int Pos;

	void OnEnable () 
    {
        if (PlayerPrefs.GetInt("NoAds") != 1)
            Advertisement.Show();
        // FindObjectOfType returns null when no CheckPointsManager exists, and reading Position
        // would then throw.
        Pos = GameObject.FindObjectOfType<CheckPointsManager>().Position;
        if (Pos == 1)
        {
            winningText.text = "1st Position";
            // First place hides two stars and second place hides one, so Stars needs at least two
            // entries.
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 3000);
            RewardText.text = " " + 3000;
            Stars[0].SetActive(false);
            Stars[1].SetActive(false);
        }
        else if (Pos == 2)
        {
            winningText.text = "2nd Position";
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 2000);
            RewardText.text = " " + 2000;
            Stars[0].SetActive(false);
        }
        else if(Pos==3)
        {
            winningText.text = "3rd Position";
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 1000);
            RewardText.text = " " + 1000;
        }
		else if(Pos==4) 
		{
			winningText.text = "4th Position";
			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 500);
			RewardText.text = " " + 500;
		}
        if (PlayerPrefs.GetInt("GameMode") == 0)
        {
            // The counter grows only while unlocklevel is at least unlock; for example,
            // unlocklevel 3 and unlock 3 gives unlock 4, but unlocklevel 2 and unlock 4 leaves it
            // unchanged.
            if(PlayerPrefs.GetInt("unlocklevel",0) >= PlayerPrefs.GetInt("unlock",0))
            {
                PlayerPrefs.SetInt("unlock", PlayerPrefs.GetInt("unlock", 0) + 1);

            }
        }
			else if (PlayerPrefs.GetInt ("GameMode") == 1) 
			{
				// Each quick-race sub-mode keeps its own key pair under the same comparison rule.
				if (PlayerPrefs.GetInt ("QuickRaceMode") == 0) 
				{
					if (PlayerPrefs.GetInt ("unlocklevel1", 0) >= PlayerPrefs.GetInt ("unlock1", 0)) 
					{
						PlayerPrefs.SetInt ("unlock1", PlayerPrefs.GetInt ("unlock1", 0) + 1);
					}
				} 
				else if (PlayerPrefs.GetInt ("QuickRaceMode") == 1) 
				{
					if (PlayerPrefs.GetInt ("unlocklevel2", 0) >= PlayerPrefs.GetInt ("unlock2", 0)) 
					{
						PlayerPrefs.SetInt ("unlock2", PlayerPrefs.GetInt ("unlock2", 0) + 1);
					}
				} 
				else if (PlayerPrefs.GetInt ("QuickRaceMode") == 2) 
				{
					if (PlayerPrefs.GetInt ("unlocklevel3", 0) >= PlayerPrefs.GetInt ("unlock3", 0)) 
					{
						PlayerPrefs.SetInt ("unlock3", PlayerPrefs.GetInt ("unlock3", 0) + 1);
					}
				}
			}
        
	}

    /// <summary>
    /// Adds the base reward a second time, so the player ends with double the reward and the label
    /// shows that total; for example, second place gives 2000 in OnEnable plus 2000 here, shown as
    /// 4000.
    /// </summary>
    public void DoubleCoins()
    {
        if (Pos == 1)
        {
            winningText.text = "1st Position";
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 3000);
            RewardText.text = " " + 6000;
            Stars[0].SetActive(false);
            Stars[1].SetActive(false);
        }
        else if (Pos == 2)
        {
            winningText.text = "2nd Position";
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 2000);
            RewardText.text = " " + 4000;
            Stars[0].SetActive(false);
        }
        else if (Pos == 3)
        {
            winningText.text = "3rd Position";
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 1000);
            RewardText.text = " " + 2000;
        }
		else if(Pos==4) 
		{
			winningText.text = "4th Position";
			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 500);
			RewardText.text = " " + 1000;
		}
    }
}
