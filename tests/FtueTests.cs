// The first-time tutorials (FtueScript), each shown once, and the reward-key game.
using System.Linq;
using UnityStandIn;
using Xunit;

/// <summary>
/// Each test drives the game through TestGame host commands and uses Shown to check which tutorial
/// objects are active. The assertions run in sequence, so each step starts from the state the step
/// before it left.
/// </summary>
public class FtueTests
{
    [Fact]
    public void ANewProfileSeesEachTutorialOnceAndNotAgainAfterAReload()
    {
        // The save folder is kept so that the same profile can be relaunched at the end, to check
        // that tutorials already seen stay seen.
        string save = TestGame.Launch();
        Assert.Equal(new[] { "HomeplayFtue", "WelcomeFtue" }, Shown("wait 1"));
        Assert.Equal(new[] { "HomeplayFtue" }, Shown("wait 3"));
        Assert.Equal(new[] { "WordbagFtue" }, Shown("click PlayButton", "wait 12"));
        Assert.Equal(new[] { "LetterBoardFtue" }, Shown("click GoButton", "wait 1"));
        // SolveBoard searches the current board breadth-first and returns the fewest drag commands
        // that put wordOri's letters on their target cells.
        TestGame.Run(TestGame.SolveBoard(gameController.wordOri));
        Assert.Empty(Shown("wait 3", "click SettingsButton", "click RestartButton", "wait 3"));
        Assert.Equal(new[] { "SkillTreeFtue" }, Shown("click SkillTreeButton"));
        Assert.Empty(Shown("click SkillCloseButton", "click SkillTreeButton"));

        // The first PLAY handed the reward key on; it waits on this round's board, handed on once. A letter slid
        // first takes the key away unpaid; the round after the next PLAY offers it again, and touched it pays a
        // rare key.
        Assert.Equal(new[] { "blueKey3star" }, Shown("click SkillCloseButton", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.False(gameController.giveRewardKey);
        Assert.False(FtueScript.readyToGiveRewardKey);
        // Only the first slide of the solution is played. It takes the key away without adding
        // anything to the vault total.
        Assert.Empty(Shown(TestGame.SolveBoard(gameController.wordOri)[0]));
        Assert.Equal(0, gameController.savVaultKeys["total"]);
        // This round is played without any check, so the key is offered again on the round after
        // it.
        TestGame.Run("click SettingsButton", "click RestartButton", "wait 3", "click PlayButton", "wait 12", "click GoButton");
        Assert.Equal(new[] { "blueKey3star" }, Shown("click SettingsButton", "click RestartButton", "wait 3", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.Empty(Shown("tap blueKey3star"));
        // Touching the key leaves the vault holding one rare key and one key in total.
        Assert.Equal(1, gameController.savVaultKeys["rare"]);
        Assert.Equal(1, gameController.savVaultKeys["total"]);
        Assert.Equal(new[] { "HometimeFtue2ndTime" }, Shown("click RestartButton", "wait 3"));   // the key's touch opened the settings
        Assert.False(FtueScript.readyToGiveRewardKey);
        Assert.Equal(new[] { "KeyVaultFtue" }, Shown("click VaultButton", "wait 1"));
        Assert.Equal(new[] { "KeyVaultFtue" }, Shown("tap VaultKey0"));
        Assert.Empty(Shown("click TurnKeyButton", "click RewardCard0", "click RewardCard1", "click RewardCard2", "wait 5"));
        Assert.Empty(Shown("click VaultCloseButton", "wait 2", "click VaultButton"));
        Assert.Empty(TestGame.Exceptions);

        // Relaunching on the saved folder resets the game's statics, so anything still remembered
        // must come from the save file.
        TestGame.Launch(save);
        Assert.Empty(Shown("wait 4", "click SkillTreeButton"));
        Assert.Empty(Shown("click SkillCloseButton", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.False(gameController.giveRewardKey);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void APowerInTheBarGetsThePowerBarHintInsteadOfTheLetterBoardOneUntilABarPowerIsTouched()
    {
        // LaunchProfile applies these values to a fresh profile, saves it through the game's own
        // save path and relaunches, so they are loaded as saved data.
        TestGame.LaunchProfile(() =>
        {
            gameController.savSkilltree["longswap"] = 1;
            gameController.savPowerBagCharges["longswap"] = 1;
        });
        Assert.Equal(new[] { "PowerBarFtue" }, Shown("wait 1", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.Empty(Shown("tap PowerSlot0"));
        // Tapping the power slot marks the power bar tutorial with 1 and leaves the letter board
        // tutorial at 0.
        Assert.Equal(1, gameController.savFitueValues["pwrbar"]);
        Assert.Equal(0, gameController.savFitueValues["letterboard"]);
        Assert.Empty(TestGame.Exceptions);
    }

    // The tutorial objects (and the reward key) showing after the commands.
    static string[] Shown(params string[] commands)
    {
        TestGame.Run(commands);
        // An object counts when it is active in the hierarchy and its name ends in "Ftue" or
        // "2ndTime" or is exactly "blueKey3star". Names come back in Player.AllObjects order, and
        // the expected arrays depend on that order.
        return Player.AllObjects.Where(g => g.activeInHierarchy && (g.name.EndsWith("Ftue") || g.name.EndsWith("2ndTime") || g.name == "blueKey3star")).Select(g => g.name).ToArray();
    }
}
