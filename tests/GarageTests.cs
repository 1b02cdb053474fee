/*
 * Drives the menu scene's garage through the shared command helpers: load scene 1, open the garage
 * with the play button, then step through cars, buy them and press Go. Each step checks the shown
 * objects, the saved keys and the loaded scene. Prefs start empty, so only the coins or mode set
 * first differ.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests : Play
{
    /// <summary>
    /// Enumerable.Range(1, 7) yields 1 to 7, so this lists which of Buy1..Buy7 are shown; on car 3
    /// with nothing bought it gives {3}.
    /// </summary>
    static int[] PurchaseButtonsShown() => Enumerable.Range(1, 7).Where(k => Shown("Buy" + k)).ToArray();

    [Fact]
    public void GarageBrowsesBuysAndGoesToTheRace()
    {
        // 5000 coins is exactly what car 1 costs here: 5000 − 5000 leaves the 0 asserted after the
        // purchase.
        PlayerPrefs.SetInt("coins", 5000);
        Load(1);
        Run("click GameManagerMM.playButton");
        Assert.True(Shown("GCar0") && Shown("Quality0") && Shown("Go") && !Shown("Left"));
        Run("click GarageUpdation.rightButton");
        Assert.True(Shown("GCar1") && Shown("Quality1") && Shown("Buy1") && !Shown("Go"));
        Run("click GarageUpdation.PurchaseFunction 1");
        Assert.Equal(0, Pref("coins"));
        Assert.Equal(1, Pref("carpurchased1"));
        Assert.True(Shown("Go") && !Shown("Buy1"));
        Run("click GarageUpdation.rightButton", "click GarageUpdation.PurchaseFunction 2");
        Assert.True(Shown("NotEnough") && !Shown("Garage"));
        Assert.Equal(0, Pref("carpurchased2"));
        // After Back, one right step shows car 1 rather than car 3, so the garage is expected to
        // start again from car 0.
        Run("click GameManagerMM.BackButton", "click GarageUpdation.rightButton");
        Assert.True(Shown("Garage") && !Shown("NotEnough") && Shown("GCar1"));
        Run("click GarageUpdation.goButton");
        Assert.Contains("Ad shown: interstitial", log.ToString());
        Assert.Equal(1, Pref("car"));
        Assert.Equal("GP", Engine.sceneName);
    }

    [Fact]
    public void EachStepShowsThePurchaseButtonOfTheCarShownOnly()
    {
        Load(1);
        Run("click GameManagerMM.playButton");
        for (int k = 1; k <= 6; k++)
        {
            Run("click GarageUpdation.rightButton");
            Assert.Equal(new[] { k }, PurchaseButtonsShown());
        }
        for (int k = 5; k >= 0; k--)
        {
            Run("click GarageUpdation.leftButton");
            Assert.True(Shown("GCar" + k));
            Assert.Equal(k == 0 ? new int[0] : new[] { k }, PurchaseButtonsShown());
        }
    }

    [Fact]
    public void GoLoadsAtOnceInQuickRaceAndAfterTwoSecondsInFreeDrive()
    {
        // Free drive (mode 2) delays the load by two seconds behind the Loading panel: the menu is
        // still up at 1.9 s and the race is up at 2.0 s.
        PlayerPrefs.SetInt("GameMode", 2);
        Load(1);
        Run("click GameManagerMM.playButton", "click GarageUpdation.goButton", "wait 1.9");
        Assert.Equal("MainMenu", Engine.sceneName);
        Assert.True(Shown("Loading"));
        Run("wait 0.1");
        Assert.Equal("GP", Engine.sceneName);
        PlayerPrefs.SetInt("GameMode", 1);
        Load(1);
        Run("click GameManagerMM.playButton", "click GarageUpdation.goButton");
        Assert.Equal("GP", Engine.sceneName);
    }
}
