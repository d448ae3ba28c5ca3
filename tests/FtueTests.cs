// Job 17: the first-time tutorials (FtueScript), each shown once, and the reward-key game.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class FtueTests
{
    [Fact]
    public void ANewProfileSeesEachTutorialOnceAndNotAgainAfterAReload()
    {
        string save = TestGame.Launch();
        Assert.Equal(new[] { "HomeplayFtue", "WelcomeFtue" }, Shown("wait 1"));
        Assert.Equal(new[] { "HomeplayFtue" }, Shown("wait 3"));
        Assert.Equal(new[] { "WordbagFtue" }, Shown("click PlayButton", "wait 12"));
        Assert.Equal(new[] { "LetterBoardFtue" }, Shown("click GoButton", "wait 1"));
        WinLevel1Round();
        Assert.Empty(Shown("wait 3", "click SettingsButton", "click RestartButton", "wait 3"));
        Assert.Equal(new[] { "SkillTreeFtue" }, Shown("click SkillTreeButton"));
        Assert.Empty(Shown("click SkillCloseButton", "click SkillTreeButton"));

        // The first PLAY handed the reward key on; it waits on this round's board, handed on once.
        Assert.Equal(new[] { "blueKey3star" }, Shown("click SkillCloseButton", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.False(gameController.giveRewardKey);
        Assert.False(FtueScript.readyToGiveRewardKey);
        Assert.Empty(Shown("tap blueKey3star"));
        Assert.Equal(1, gameController.savVaultKeys["common"]);
        Assert.Equal(new[] { "HometimeFtue2ndTime" }, Shown("click RestartButton", "wait 3"));   // the key's touch opened the settings
        Assert.False(FtueScript.readyToGiveRewardKey);
        Assert.Equal(new[] { "KeyVaultFtue" }, Shown("click VaultButton", "wait 1"));
        Assert.Equal(new[] { "KeyVaultFtue" }, Shown("tap VaultKey0"));
        Assert.Empty(Shown("click TurnKeyButton", "click RewardCard0", "click RewardCard1", "click RewardCard2", "wait 5"));
        Assert.Empty(Shown("click VaultCloseButton", "wait 2", "click VaultButton"));
        Assert.Empty(TestGame.Exceptions);

        TestGame.Launch(save);
        Assert.Empty(Shown("wait 4", "click SkillTreeButton"));
        Assert.Empty(Shown("click SkillCloseButton", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.False(gameController.giveRewardKey);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void APowerInTheBarGetsThePowerBarHintInsteadOfTheLetterBoardOneUntilABarPowerIsTouched()
    {
        string save = TestGame.Launch();
        gameController.savSkilltree["longswap"] = 1;
        gameController.savPowerBagCharges["longswap"] = 1;
        saveLoadManager.savePlayer();
        TestGame.Launch(save);
        Assert.Equal(new[] { "PowerBarFtue" }, Shown("wait 1", "click PlayButton", "wait 12", "click GoButton", "wait 1"));
        Assert.Empty(Shown("tap PowerSlot0"));
        Assert.Equal(1, gameController.savFitueValues["pwrbar"]);
        Assert.Equal(0, gameController.savFitueValues["letterboard"]);
        Assert.Empty(TestGame.Exceptions);
    }

    // The tutorial objects (and the reward key) showing after the commands.
    static string[] Shown(params string[] commands)
    {
        TestGame.Run(commands);
        return Player.AllObjects.Where(g => g.activeInHierarchy && (g.name.EndsWith("Ftue") || g.name.EndsWith("2ndTime") || g.name == "blueKey3star")).Select(g => g.name).ToArray();
    }

    // Solves the level-1 board (3x3, the word filling the cells from the top left) with the fewest slides.
    static void WinLevel1Round()
    {
        var cells = new List<(int x, int y)>();
        for (int y = 1; y >= -1; y--) for (int x = -1; x <= 1; x++) cells.Add((x, y));
        char[] start = cells.Select(c => '.').ToArray();
        Transform board = gameController.gameControllerScript.letterBoard.transform;
        for (int i = 0; i < board.childCount; i++)
        {
            GameObject tile = board.GetChild(i).gameObject;
            int at = cells.IndexOf(((int)Mathf.Round(tile.transform.localPosition.x), (int)Mathf.Round(tile.transform.localPosition.y)));
            if (tile.activeSelf && at >= 0 && (tile.tag == "letter" || tile.tag == "emptySlot"))
                start[at] = tile.tag == "letter" ? tile.GetComponent<SpriteRenderer>().sprite.name[0] : '_';
        }
        string word = gameController.gameControllerScript.challengeText.GetComponent<Text>().text.ToUpper();
        var from = new Dictionary<string, (string state, string drag)> { [new string(start)] = (null, null) };
        var queue = new Queue<string>(new[] { new string(start) });
        string state = null;
        while (!(state = queue.Dequeue()).StartsWith(word))
            for (int a = 0; a < 9; a++) for (int b = 0; b < 9; b++)
                if (char.IsLetter(state[a]) && state[b] == '_' && System.Math.Abs(cells[a].x - cells[b].x) + System.Math.Abs(cells[a].y - cells[b].y) == 1)
                {
                    char[] next = state.ToCharArray();
                    (next[a], next[b]) = (next[b], next[a]);
                    if (from.TryAdd(new string(next), (state, $"drag {cells[a].x},{cells[a].y} {cells[b].x},{cells[b].y}"))) queue.Enqueue(new string(next));
                }
        var drags = new Stack<string>();
        for (; from[state].drag != null; state = from[state].state) drags.Push(from[state].drag);
        TestGame.Run(drags.ToArray());
    }
}
