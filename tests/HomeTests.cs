// The home screen's store, key vault, skill tree, medals and panels.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class HomeTests
{
    // Saves through the settings panel's restart (a scene reload), then relaunches on the same folder.
    static void RestartAndRelaunch()
    {
        TestGame.Run("click SettingsButton", "click RestartButton", "wait 1");
        // Passing the current UNITY_PERSISTENT_DATA_PATH makes the new launch read the data the
        // restart just saved.
        TestGame.Launch(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH"));
    }

    /// <summary>
    /// Single throws when no object, or more than one, has the name, so a duplicated name fails the
    /// test instead of being picked silently.
    /// </summary>
    static GameObject Obj(string name) => Player.AllObjects.Single(g => g.name == name);

    [Fact]
    public void StoreSellsHeartsPowerCellsAndAPowerShellThatStayAfterAReload()
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savPlayerStats["credits"] = 1000;
            gameController.savPlayerStats["hearts"] = 1;
            gameController.savPlayerHeartTimer = DateTime.Now.ToString("yyyyMMddHHmm");
            gameController.savPurchaseDict["gems"] = 30;
        });
        // The heart and the ten power cells are paid in credits. The 7daypower shell is paid in
        // gems after BuyWithGemButton picks that currency.
        TestGame.Run("wait 1", "click StoreButton", "click heart1", "click StoreBuyButton",
            "click battery10", "click StoreBuyButton", "click 7daypower", "click BuyWithGemButton", "click StoreBuyButton",
            "click StoreCloseButton");
        // Only this prefix is compared, so the last digits of a countdown that has just started
        // may change while the test runs.
        Assert.StartsWith("6:23:5", TestGame.Text("UnlimTimeLeft"));
        RestartAndRelaunch();

        // The two credit purchases cost 230 together, leaving 770 of 1000. The 7daypower shell
        // costs 20 of the 30 gems.
        Assert.Equal(1000 - 50 - 180, gameController.savPlayerStats["credits"]);
        Assert.Equal(2, gameController.savPlayerStats["hearts"]);
        // The asserted count is 10 + 10 + 1 = 21 cells.
        Assert.Equal(10 + 10 + 1, gameController.savPlayerInventory["battery"]);
        Assert.Equal(30 - 20, gameController.savPurchaseDict["gems"]);
        Assert.Equal(1, gameController.savPurchaseDict["7daypower"]);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void StoreAndKeyShopRefuseWhatCannotBeBought()
    {
        TestGame.Launch();   // 100 credits, 3 hearts, no gems, no keys
        // At the maximum number of hearts the store shows a refusal and hides StoreBuyButton, so
        // nothing can be bought.
        Assert.Contains("StoreConfirmText: You already have maximum number of hearts!", TestGame.Run("wait 1", "click StoreButton", "click heart1", "show"));
        Assert.False(Obj("StoreBuyButton").activeSelf);
        Assert.Contains("StoreConfirmText: Not enough credits!", TestGame.Run("click battery10", "show"));
        // An offer left open by one item does not buy another at its price.
        TestGame.Run("click battery5", "click 30daypower");
        Assert.Equal("You don't have required credits or gems", TestGame.Text("StoreConfirmText"));
        Assert.False(Obj("StoreBuyButton").activeSelf);

        // The key shop refuses with 100 credits. The vault stays empty, the key total stays 0 and
        // the credits are unchanged.
        TestGame.Run("click StoreCloseButton", "click VaultButton", "tap StoreKey_common", "click KeyBuyButton");
        Assert.True(Obj("VaultEmpty").activeSelf);
        Assert.Equal("Not enough credits!", TestGame.Text("KeyShopText"));
        Assert.Equal(0, gameController.savVaultKeys["total"]);
        Assert.Equal(100, gameController.savPlayerStats["credits"]);
    }

    [Fact]
    public void OnlyOnePowerShellIsHeldUntilItExpires()
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savPlayerStats["credits"] = 500;
            gameController.savPurchaseDict["1daypower"] = 1;
            // A shell held with a timer stamped two days back.
            gameController.savTimers["1daypower"] = DateTime.Now.AddDays(-2).ToString("yyyyMMddHHmm");
        });
        TestGame.Run("wait 1", "click StoreButton", "click 7daypower");
        Assert.Equal("You already have an 1daypower power shell", TestGame.Text("StoreConfirmText"));

        // Closing the store sets up the power bar, where the day-old shell expires; a balance equal
        // to the price then buys the next.
        TestGame.Run("click StoreCloseButton", "click StoreButton", "click 1daypower", "click BuyWithCoinButton", "click StoreBuyButton");
        // Exactly 500 credits buys the 1daypower shell and leaves 0.
        Assert.Equal(0, gameController.savPlayerStats["credits"]);
        Assert.Equal(1, gameController.savPurchaseDict["1daypower"]);
        // Only the first eight characters, yyyyMMdd, are compared, so the timer must have been
        // restamped today whatever its hour and minute.
        Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), gameController.savTimers["1daypower"].Substring(0, 8));
    }

    [Fact]
    public void KeyVaultSellsAKeyAndOpensAnotherForThreeRewardCards()
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savPlayerStats["credits"] = 2000;
            gameController.savVaultKeys["skeleton"] = 1;
            gameController.savVaultKeys["total"] = 1;
        });
        TestGame.Run("wait 1", "click VaultButton", "tap StoreKey_epic");
        Assert.StartsWith("Random loot may include:\n12-25 Credits", TestGame.Text("KeyShopText"));
        // Buys an epic key, then turns the skeleton key in the first vault slot and flips all
        // three reward cards.
        TestGame.Run("click KeyBuyButton", "tap VaultKey0", "click TurnKeyButton",
            "click RewardCard0", "click RewardCard1", "click RewardCard2", "wait 1.1");
        // Each card reads "+N". TrimStart removes the sign before parsing, so "+12", "+3" and "+5"
        // sum to 20.
        int won = Enumerable.Range(0, 3).Sum(i => int.Parse(TestGame.Text("RewardCard" + i + "Text").TrimStart('+')));
        TestGame.Run("wait 3");
        Assert.False(Obj("GoodieBag").activeSelf);
        TestGame.Run("click VaultCloseButton", "wait 1");
        TestGame.Launch(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH"));

        // The epic key is still owned and the skeleton key is used up, so the total stays at 1.
        Assert.Equal(1, gameController.savVaultKeys["epic"]);
        Assert.Equal(0, gameController.savVaultKeys["skeleton"]);
        Assert.Equal(1, gameController.savVaultKeys["total"]);
        // The epic key cost 1500 of the 2000 credits, so whatever is above the remaining 500 was
        // won.
        int credits = gameController.savPlayerStats["credits"] - (2000 - 1500);
        // Every card's reward must land in credits, power cells above the 10 held, or gems. For
        // example, won = 20 can split as 12 credits + 3 cells + 5 gems.
        Assert.Equal(won, credits + gameController.savPlayerInventory["battery"] - 10 + gameController.savPurchaseDict["gems"]);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void SkillTreeActivatesATalentWithShardsAndResetsIt()
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savPlayerStats["credits"] = 2000;
            gameController.savPowerShard["current"] = 3;
        });
        TestGame.Run("wait 1", "click SkillTreeButton", "click longswap1", "click ActivateTalentButton", "wait 0.6");
        Assert.Equal("2/2", TestGame.Text("ShardCount"));
        TestGame.Run("click IconZoomCloseButton", "wait 0.6", "click SkillRestartButton", "wait 1");
        TestGame.Launch(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH"));
        // After a relaunch, the activated talent persists as level 1 with one longswap charge.
        Assert.Equal(1, gameController.savSkilltree["longswap"]);
        Assert.Equal(1, gameController.savPowerBagCharges["longswap"]);

        TestGame.Run("wait 1", "click SkillTreeButton", "click ResetTalentsButton", "click ResetConfirmButton", "click SkillCloseButton");
        Assert.False(Obj("SkillPanel").activeSelf);
        Assert.True(Obj("PlayButton").activeSelf);
        TestGame.Run("click SettingsButton", "click RestartButton", "wait 1");
        TestGame.Launch(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH"));
        // After a confirmed reset, longswap returns to level 0 with no charges. The shards are
        // back at 3 with 1 required, and the credits read 2000.
        Assert.Equal(0, gameController.savSkilltree["longswap"]);
        Assert.Equal(0, gameController.savPowerBagCharges["longswap"]);
        Assert.Equal(3, gameController.savPowerShard["current"]);
        Assert.Equal(1, gameController.savPowerShard["required"]);
        Assert.Equal(2000, gameController.savPlayerStats["credits"]);
    }

    [Fact]
    public void TalentsNeedShardsAndTheirResetNeeds2000Credits()
    {
        // 1999 is one short of the 2000 that ResetMessage names.
        TestGame.LaunchProfile(() => gameController.savPlayerStats["credits"] = 1999);
        TestGame.Run("wait 1", "click SkillTreeButton", "click longswap1", "click ResetTalentsButton");
        // With no shards in this profile, the activate button stays hidden.
        Assert.False(Obj("ActivateTalentButton").activeSelf);
        Assert.Equal("You Don't have 2000 credits", TestGame.Text("ResetMessage"));
        Assert.False(Obj("ResetWarning").activeSelf);
    }

    [Fact]
    public void TalentsAreActivatedOneAfterAnotherEachOnlyAtItsNextLevel()
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savSkilltree["longswap"] = 5;   // the highest level
            gameController.savPowerShard["current"] = 10;
        });
        TestGame.Run("wait 1", "click SkillTreeButton", "click longswap5");
        Assert.True(Obj("IconZoom").activeSelf);
        // At the highest level the zoom opens, but there is nothing to activate.
        Assert.False(Obj("ActivateTalentButton").activeSelf);

        TestGame.Run("click IconZoomCloseButton", "wait 0.6", "click switch1", "click ActivateTalentButton", "wait 0.6",
            "click IconZoomCloseButton", "wait 0.6", "click unravel1");
        // After switch1 is activated, unravel1 still offers Activate, so talents in different
        // trees can each be activated.
        Assert.Equal("Activate", TestGame.Text("ActivateTalentText"));
        TestGame.Run("click ActivateTalentButton", "wait 0.6");
        Assert.Equal(1, gameController.savSkilltree["switch"]);
        Assert.Equal(1, gameController.savSkilltree["unravel"]);

        TestGame.Run("click extratile1", "click longswap3");   // a level already owned buys nothing
        Assert.False(Obj("ActivateTalentButton").activeSelf);
        Assert.Equal(5, gameController.savSkilltree["longswap"]);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void MedalsShowGreyedLockedOnesAndZoom()
    {
        // Only medal 3 is owned, so the other medals show as locked.
        TestGame.LaunchProfile(() => gameController.savPlayerMedals.Add(3));
        TestGame.Run("wait 1", "click MedalsButton");
        Assert.False(Obj("NoMedalsYet").activeSelf);
        // A locked medal has its button disabled and its image at half alpha.
        Assert.False(Obj("Medal1").GetComponent<Button>().enabled);
        Assert.Equal(0.5f, Obj("Medal1").GetComponent<Image>().color.a);
        Vector3 home = Obj("MedalZoom").transform.position;
        // Medal 3 is moved away from the zoom's home position. After zooming in and after closing,
        // the zoom must be back at home, including after the second click made mid-zoom.
        Obj("Medal3").transform.localPosition = new Vector3(4, 0, 0);
        TestGame.Run("click Medal3", "wait 0.2", "click Medal3", "wait 0.6");   // a second click while it zooms
        Assert.Equal("medal3", Obj("MedalZoom").GetComponent<Image>().sprite.name);
        Assert.Equal(home, Obj("MedalZoom").transform.position);
        TestGame.Run("click MedalZoomCloseButton", "wait 0.6", "click MedalsCloseButton");
        Assert.False(Obj("MedalZoom").activeSelf);
        Assert.Equal(home, Obj("MedalZoom").transform.position);
        Assert.False(Obj("MedalsPanel").activeSelf);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void ModeProfilePanelInventoryAndSettings()
    {
        TestGame.Launch();
        // HardModeButton clears gameModeEasy. The first ProfileButton click sets the panel
        // animator's "play" to 1, and the second sets it to -1.
        TestGame.Run("wait 1", "click HardModeButton", "click ProfileButton");
        Assert.False(donotDestroy.gameModeEasy);
        Assert.Equal(1f, Obj("ProfilePanel").GetComponent<Animator>().GetFloat("play"));
        TestGame.Run("click ProfileButton");
        Assert.Equal(-1f, Obj("ProfilePanel").GetComponent<Animator>().GetFloat("play"));
        // A fresh launch holds 10 power cells.
        Assert.Contains("InventoryPowerCells: 10", TestGame.Run("click InventoryButton", "show"));
        TestGame.Run("click InventoryCloseButton", "click SettingsButton");
        Assert.False(Obj("InventoryPanel").activeSelf);
        Assert.True(Obj("SettingsPanel").activeSelf);
        TestGame.Run("click RestartButton", "wait 1");
        Assert.False(Obj("SettingsPanel").activeSelf);
        // The restart closes the settings panel but keeps hard mode: its button is cyan and the
        // easy one grey.
        Assert.Equal(Color.cyan, Obj("HardModeButton").GetComponent<Image>().color);
        Assert.Equal(Color.grey, Obj("EasyModeButton").GetComponent<Image>().color);
    }
}
