/*
 * Tests the ad and in-app purchase buttons by clicking them through Run, then checking the coins
 * and NoAds player prefs and counting log lines. The store declines every purchase unless
 * UnityPurchasing.paidForTests is set, which moves the tests from the failure path to the
 * crediting path.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : Play
{
    /// <summary>
    /// Counts all log lines beginning with the prefix, so the count covers everything logged during
    /// the test.
    /// </summary>
    int Lines(string start) => log.ToString().Split('\n').Count(l => l.StartsWith(start));

    [Fact]
    public void RewardedAdsPayAndPlainAdPaysNothing()
    {
        Race(0, 0);
        Run("click UnityAdsForAdvertisment.ShowAd");
        Assert.Equal(1, Lines("Ad shown: rewarded"));
        // ShowAd logs a rewarded ad yet credits no coins.
        Assert.Equal(0, Pref("coins"));
        Run("click UnityAdsForAdvertisment.MoreMovesAd");
        Assert.Equal(2500, Pref("coins"));
        // The second GP load comes from the MoreMovesAd reward.
        Assert.Equal(2, Lines("Scene loaded: GP"));
        Race(0, 0);
        FinishRace("L0", 0);
        Run("click UnityAdsForAdvertisment.MoreLivesAd");
        // Finishing L0 pays 3000, as the NoAds test also shows, and MoreLivesAd adds another 3000
        // on top of the earlier 2500.
        Assert.Equal(2500 + 3000 + 3000, Pref("coins"));
        Assert.Equal(" 6000", Text("RewardText"));
    }

    [Fact]
    public void StoreAnswersEveryPurchaseUnpaid()
    {
        Load(1);
        Run("click IAPManager.Buy5000Coins", "click IAPManager.Buy25000Coins", "click IAPManager.Buy75000Coins",
            "click IAPManager.BuyMustHave", "click IAPManager.BuyNoAds", "click IAPManager.RestorePurchases");
        // Only the five buy clicks fail with PaymentDeclined; the restore click logs its own
        // failure, checked below.
        Assert.Equal(5, log.ToString().Split('\n').Count(l => l.StartsWith("OnPurchaseFailed") && l.Contains("PaymentDeclined")));
        Assert.Equal(0, Pref("coins"));
        Assert.Equal(0, Pref("NoAds"));
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log.ToString());
    }

    [Fact]
    public void PaidPurchasesCreditTheirProductAndReloadTheScene()
    {
        UnityPurchasing.paidForTests = true;
        Load(1);
        // The coins column is a running total: 5000, plus 25000 gives 30000, plus 75000 gives
        // 105000, and BuyMustHave adds 300000 for 405000.
        foreach (var (product, coins, noAds) in new[] { ("Buy5000Coins", 5000, 0), ("Buy25000Coins", 30000, 0),
            ("Buy75000Coins", 105000, 0), ("BuyMustHave", 405000, 1), ("BuyNoAds", 405000, 1) })
        {
            // Resetting NoAds before each click lets the assertion show whether that product set
            // it.
            PlayerPrefs.SetInt("NoAds", 0);
            Run("click IAPManager." + product);
            Assert.Equal(coins, Pref("coins"));
            Assert.Equal(noAds == 1 || product == "BuyNoAds" ? 1 : 0, Pref("NoAds"));
        }
        // Six MainMenu loads: the initial Load(1) plus one per paid product.
        Assert.Equal(6, Lines("Scene loaded: MainMenu"));
    }

    [Fact]
    public void NoAdsSkipsBothInterstitials()
    {
        PlayerPrefs.SetInt("NoAds", 1);
        Load(1);
        Run("click GameManagerMM.playButton", "click GarageUpdation.goButton");
        Assert.Equal("GP", Engine.sceneName);
        Race(0, 0);
        FinishRace("L0", 0);
        Assert.Equal(3000, Pref("coins"));
        // With NoAds set, no "Ad shown" line may appear at any point in the test.
        Assert.Equal(0, Lines("Ad shown"));
    }
}
