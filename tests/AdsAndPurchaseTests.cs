// Rewarded videos, interstitials and banners; the gem shop's in-app purchases.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityStandIn;
using Xunit;

public class AdsAndPurchaseTests
{
    /// <summary>
    /// MobileAds.Shown is static and outlives a single test, so clearing it in the constructor
    /// keeps each test's Contains, Empty and Count checks from seeing ads shown by earlier tests.
    /// </summary>
    public AdsAndPurchaseTests()
    {
        MobileAds.Shown.Clear();
    }

    [Fact]
    public void RewardedVideosPayTheirRewardAndInterstitialsShowOnRestartAtLevel6()
    {
        // With hearts at 0 and the heart timer stamped with the current minute, the rewarded video
        // must give exactly one heart.
        LaunchLevel6(() =>
        {
            gameController.savPlayerStats["hearts"] = 0;
            gameController.savPlayerHeartTimer = DateTime.Now.ToString("yyyyMMddHHmm");
        });
        TestGame.Run("wait 3", "click PlayButton", "click WatchAdForHeartButton", "wait 1");
        Assert.Equal(1, gameController.savPlayerStats["hearts"]);

        TestGame.PlayAndGo();
        Assert.Contains("banner", MobileAds.Shown);
        // LaunchLevel6 sets battery to 0, so the 1 asserted next comes only from the power ad.
        TestGame.Run("click PowerSlot0", "click WatchAdForPowerButton", "wait 1");
        Assert.Equal(1, gameController.savPlayerInventory["battery"]);

        // With one move left, the next slide uses it and brings up OutOfMovesPop. The ad behind
        // Continue leaves 3 moves, and the following slide takes that to 2.
        gameController.totalMoves = 1;
        Slide();
        Assert.NotNull(Player.FindActive("OutOfMovesPop"));
        TestGame.Run("click ContinueButton", "wait 1");
        Assert.Equal(3, gameController.totalMoves);
        Assert.Null(Player.FindActive("OutOfMovesPop"));
        Slide();
        Assert.Equal(2, gameController.totalMoves);
        // Three rewarded videos have run by now: one for the heart, one for the power and one for
        // Continue.
        Assert.Equal(3, MobileAds.Shown.Count(s => s == "rewarded"));

        // The restart right after an ad shows none; the next one at level 6 does.
        TestGame.Run("click SettingsButton", "click RestartButton", "wait 1");
        Assert.DoesNotContain("interstitial", MobileAds.Shown);
        TestGame.PlayAndGo();
        TestGame.Run("click SettingsButton", "click RestartButton", "wait 1");
        Assert.Contains("interstitial", MobileAds.Shown);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void NoBannerNorInterstitialOnceNoAdsIsOwned()
    {
        // Owning noAd must hide the shop's no-ads offer and suppress both the banner and the
        // restart interstitial.
        LaunchLevel6(() => gameController.savPurchaseDict["noAd"] = 1);
        TestGame.Run("wait 3", "click GemShopButton");
        Assert.Null(Player.FindActive("BuyNoAdButton"));

        TestGame.Run("click GemShopCloseButton", "click PlayButton", "wait 8", "click SettingsButton", "click RestartButton", "wait 1");
        Assert.Null(FtueScript.Instance.bannerView);
        Assert.Empty(MobileAds.Shown);
    }

    [Fact]
    public void GemShopShowsPricesDeclinesPurchasesAndSavesAnApprovedOne()
    {
        // The returned string is passed back to Launch at the end to start again on the same saved
        // data.
        string save = TestGame.Launch();
        string shop = TestGame.Run("wait 3", "click GemShopButton", "show");
        Assert.Contains("BuyNoAdPrice: $2.99\n", shop);
        Assert.Contains("Buy75GemsPrice: $0.99\n", shop);

        // Without an approval from StandInStore, both purchases are declined and neither count
        // leaves 0.
        TestGame.Run("click Buy75GemsButton", "click BuyNoAdButton");
        Assert.Equal(0, gameController.savPurchaseDict["gems"]);
        Assert.Equal(0, gameController.savPurchaseDict["noAd"]);

        StandInStore.ApproveNextPurchase();
        Assert.Contains("GemShopGems: 75\n", TestGame.Run("click Buy75GemsButton", "show"));
        TestGame.Launch(save);
        Assert.Equal(75, gameController.savPurchaseDict["gems"]);
    }

    // A level-6 profile saved through the game's own save path, then started (the same board each time).
    static void LaunchLevel6(Action change)
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savPlayerStats["level"] = 6;
            gameController.savPlayerInventory["battery"] = 0;
            gameController.savPowerBagCharges["longswap"] = 1;
            // change runs after the level-6 defaults, so a caller can override any of them.
            change();
        });
        UnityEngine.Random.InitState(6);
    }

    // Slides a letter into a next empty slot of the board.
    static void Slide()
    {
        var board = TestGame.Board();
        // Takes the first (letter, empty cell) pair that are orthogonal neighbours, at Manhattan
        // distance 1. A letter at (0,0) pairs with an empty (1,0), since |1-0|+|0-0| = 1, but not
        // with (1,1), whose distance is 2. First throws when no letter has an empty neighbour.
        var (from, to) = board.Keys.Where(k => board[k] != '_')
            .SelectMany(l => board.Keys.Where(e => board[e] == '_' && Math.Abs(e.x - l.x) + Math.Abs(e.y - l.y) == 1).Select(e => (l, e))).First();
        TestGame.Run($"drag {from.x},{from.y} {to.x},{to.y}");
    }
}
