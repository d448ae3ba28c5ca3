// Quests dealt from level 2, advanced by play, claimed for their rewards.
using System;
using System.Collections.Generic;
using UnityStandIn;
using Xunit;

/// <summary>
/// Tests for quests: they are dealt from level 2, advanced by play, claimed once for their reward,
/// include the rate-the-game quest, and ask the player to come back eight hours after the quest
/// timer.
/// </summary>
public class QuestTests
{
    /// <summary>A level-2 profile whose quests were dealt through the quest panel, with the given quests put in place (null keeps the dealt one).</summary>
    static string LevelTwoWithQuests(params (string quest, int left, string reward)[] quests)
    {
        // Launch returns the save folder, so the edited profile can be saved and relaunched from
        // it.
        string save = TestGame.Launch();
        gameController.savPlayerStats["level"] = 2;
        // The quests are dealt through the panel first, so the timer and the three entries exist;
        // the given quests then replace entries by index.
        TestGame.Run("wait 1", "click QuestButton", "click StartQuestButton");
        for (int i = 0; i < quests.Length; i++)
        {
            if (quests[i].quest != null)
            {
                // Each entry is a one-key dictionary from the quest's name to the count still
                // left, and its reward is a text such as "25 Credits".
                gameController.savCurrentQuestData[i] = new Dictionary<string, int> { { quests[i].quest, quests[i].left } };
                gameController.savQuestReward[i] = quests[i].reward;
            }
        }
        // The profile is saved and relaunched, so the test runs on the loaded profile and not on
        // values edited in memory.
        saveLoadManager.savePlayer();
        TestGame.Launch(save);
        return save;
    }

    [Fact]
    public void QuestsAreDealtAdvancedByPlayAndClaimed()
    {
        string save = TestGame.Launch();
        string locked = TestGame.Run("wait 1", "click QuestButton", "show");
        Assert.Contains("Unlocks At Level 2", locked);

        gameController.savPlayerStats["level"] = 2;
        // QuestReady stays shown at level 2 until the quests are dealt.
        Assert.NotNull(Player.FindActive("QuestReady"));
        TestGame.Run("click QuestButton", "click StartQuestButton");
        Assert.Null(Player.FindActive("QuestReady"));
        Assert.Equal(3, gameController.savCurrentQuestData.Count);
        // Dealing sets the quest timer to the current time.
        Assert.True(DateTime.Now.Subtract(gameController.savQuestTimer).TotalMinutes < 1);

        save = LevelTwoWithQuests(("Win 3 Games Without Using Power", 1, "25 Credits"));
        // PLAY, Go and then a restart from settings; afterwards the single remaining count is
        // expected at 0, with RewardReady shown.
        TestGame.Run("wait 1", "click PlayButton", "wait 6", "click GoButton", "wait 1", "click SettingsButton", "click RestartButton", "wait 2");
        Assert.Equal(0, gameController.savCurrentQuestData[0]["Win 3 Games Without Using Power"]);
        Assert.NotNull(Player.FindActive("RewardReady"));

        int battery = gameController.savPlayerInventory["battery"];
        TestGame.Run("click QuestButton", "wait 1", "click QuestDone0");
        // Claiming quest 0 replaces its reward text with "Claimed".
        Assert.Equal("Claimed", gameController.savQuestReward[0]);
        // Claimed once; a quest not finished has nothing to claim.
        Assert.Contains("no active object", TestGame.Run("click QuestDone0", "click QuestDone1"));
        // Relaunching from the save checks that the claim persisted: credits go from 100 to 125,
        // cells are unchanged, and the claimed flag is 1.
        TestGame.Launch(save);
        Assert.Equal(125, gameController.savPlayerStats["credits"]);
        Assert.Equal(battery, gameController.savPlayerInventory["battery"]);
        Assert.Equal(1, gameController.savQuestRewardClaimed[0]);
    }

    [Fact]
    public void RatingTheGameCountsItsQuestAndPaysItsCredits()
    {
        // Two finished quests with rewards, while the third keeps the quest dealt to it, which is
        // expected to be the rate quest.
        LevelTwoWithQuests(("Solve 3 Words In A Row ", 0, "5 Powercells"), ("Win 3 Games Without Using Power", 0, "Rare key"), (null, 0, null));
        // The panel opened twice: its rate quest still runs once for one touch.
        TestGame.Run("wait 1", "click QuestButton", "wait 1", "click QuestButton", "wait 1", "click Quest3Button", "click QuestButton", "click QuestDone2");

        // Rating opens exactly one store URL, even though the panel was opened twice.
        Assert.Equal(new[] { "market://details?id=com.example.wordgame" }, Player.OpenedUrls);
        Assert.True(gameController.savHasRated);
        Assert.Equal(1, gameController.savFitueValues["hasRated"]);
        Assert.Equal(0, gameController.savCurrentQuestData[2]["Touch To Rate the game!"]);
        // Only the rate quest is claimed by the touch: the credits reach 200 and only its claimed
        // flag is set.
        Assert.Equal(200, gameController.savPlayerStats["credits"]);

        // The other finished quests keep their rewards until they are claimed themselves.
        Assert.Equal(new[] { 0, 0, 1 }, gameController.savQuestRewardClaimed);
        // Claiming the other two quests afterwards gives 5 power cells, from 10 to 15, and one
        // rare key.
        TestGame.Run("click QuestDone0", "click QuestDone1");
        Assert.Equal(15, gameController.savPlayerInventory["battery"]);
        Assert.Equal(1, gameController.savVaultKeys["rare"]);
    }

    [Fact]
    public void AllClaimedWithinEightHoursAsksToComeBack()
    {
        LevelTwoWithQuests(("Solve 3 Words In A Row ", 0, "Claimed"), ("Win 3 Games Without Using Power", 0, "Claimed"), ("Touch To Rate the game!", 0, "Claimed"));
        // All three quests are marked claimed.
        gameController.savQuestRewardClaimed = new[] { 1, 1, 1 };
        string screen = TestGame.Run("wait 1", "click QuestButton", "show");

        // The come-back time is the quest timer plus eight hours in HH:mm; for example, a timer of
        // 09:15 shows 17:15, and the quest blocks are hidden.
        Assert.Contains("Please Come Back At " + gameController.savQuestTimer.AddHours(8).ToString("HH:mm"), screen);
        Assert.Null(Player.FindActive("QuestBlocks"));
    }
}
