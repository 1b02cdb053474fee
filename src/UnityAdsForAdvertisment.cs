/*
 * Initializes Unity Ads in Awake, then offers three public methods that show an ad only if one is
 * ready. Each method attaches its own result handler: the first only logs, MoreMovesAd grants 2500
 * coins and reloads the current scene, and MoreLivesAd doubles the race reward through
 * PointsUpdation. WaitForAd freezes time until the ad closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;

public class UnityAdsForAdvertisment : MonoBehaviour {

    /// <summary>
    /// Set in the inspector; the false passed to Initialize turns off test mode.
    /// </summary>
    [SerializeField]
    string gameID = "YOUR_UNITY_ADS_GAME_ID";

    void Awake()
    {
        Advertisement.Initialize(gameID, false);
    }

    public void ShowAd(string zone = "")
    {
        // An empty zone becomes null, so the default placement is used.
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = AdCallbackhandler;

        // When no ad is ready nothing is shown and the callback never fires, so no reward is
        // given.
        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    void AdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                Debug.Log("Unity ad show");
                break;
            case ShowResult.Skipped:
                //Do not reward the player
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }

	public void MoreMovesAd(string zone = "")
	{
		if (string.Equals(zone, string.Empty))
		{
			zone = null;
		}

		ShowOptions options = new ShowOptions();
		options.resultCallback = MoreMovesAdCallbackhandler;

		if (Advertisement.IsReady(zone))
		{
			Advertisement.Show(zone, options);
		}
	}

	void MoreMovesAdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 2500);
			// Reloading the current scene restarts it after the coins are saved.
			Application.LoadLevel(Application.loadedLevel);
			Debug.Log("Moves Ad Finished. Rewarding player...");
			break;
		case ShowResult.Skipped:
			//Do not reward the player
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}
	}


    public void MoreLivesAd(string zone = "")
    {
        if (string.Equals(zone, string.Empty))
        {
            zone = null;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = MoreLivesAdCallbackhandler;

        if (Advertisement.IsReady(zone))
        {
            Advertisement.Show(zone, options);
        }
    }

    void MoreLivesAdCallbackhandler(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // This needs an active PointsUpdation whose OnEnable has already set its position.
                GameObject.FindObjectOfType<PointsUpdation>().DoubleCoins();
                Debug.Log("Ad Finished. Rewarding player...");
                break;
            case ShowResult.Skipped:
                //Do not reward the player
                Debug.Log("Ad skipped. Son, I am dissapointed in you");
                break;
            case ShowResult.Failed:
                Debug.Log("I swear this has never happened to me before");
                break;
        }
    }


    IEnumerator WaitForAd()
    {
        // Saves the current time scale and sets it to zero, yields one frame, waits while an ad is
        // showing, then restores the saved scale.
        float currentTimeScale = Time.timeScale;
        Time.timeScale = 0f;

        yield return null;

        while (Advertisement.isShowing)
            yield return null;

        Time.timeScale = currentTimeScale;
    }

}
