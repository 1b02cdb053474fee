/*
 * On each enable it shows the collected coins and adds ten times that count to the saved coins
 * total. For example, 7 coins adds 70, and every later enable adds it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class pointsUpdationSecond : MonoBehaviour
{
    public GameManagerGP GameManagerGPScript;
    public Text winningText;
    private void OnEnable()
    {
        winningText.text = "You have collected " + GameManagerGPScript.MyCoins + "coins. Your bonus is "+ GameManagerGPScript.MyCoins*10 ; 
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + GameManagerGPScript.MyCoins*10);        
    }
}
