// The on-screen log, quality settings, screenshot, persistent objects and the public helpers.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Tests of the side features, each driven through TestGame and checked through Player or static
/// state: the log overlay, quality settings, the screenshot, objects kept across a scene reload,
/// and the word and board helpers.
/// </summary>
public class MiscTests
{
    [Fact]
    public void OnScreenLogShowsTheLastFourMessagesWithTheirStacks()
    {
        TestGame.Launch();
        // One second of play passes before the five messages are logged, so they come after the
        // launch's own start-up.
        TestGame.Run("wait 1");
        for (int i = 1; i <= 5; i++)
        {
            Debug.Log("message " + i);
        }
        // Five messages are logged but only four are expected on screen: message 1 must have been
        // dropped, and messages 2 to 5 must be kept, each with a stack line.
        string screen = TestGame.Run("wait 1", "show");

        Assert.DoesNotContain("message 1", screen);
        Assert.Contains("[Log] : message 2\n", screen);
        Assert.Contains("[Log] : message 5\n", screen);
        // The stack names this test method because Debug.Log was called from inside it.
        Assert.Contains("at MiscTests.OnScreenLogShowsTheLastFourMessagesWithTheirStacks", screen);
    }

    [Fact]
    public void QualitySettingsAndScreenshotAreSetByTheGame()
    {
        string save = TestGame.Launch();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(0, QualitySettings.antiAliasing);
        Assert.Equal(2, QualitySettings.shadowCascades);
        Assert.Equal(70f, QualitySettings.shadowDistance);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        TestGame.Run("wait 1", "click ScreenshotButton");
        // Launch returns the save folder, and the screenshot is looked for under it at
        // Assets/ScreenShots/Screenshot.png.
        Assert.True(File.Exists(Path.Combine(save, "Assets/ScreenShots/Screenshot.png")));
    }

    [Fact]
    public void PersistentObjectsSurviveAReloadAndStaySingle()
    {
        TestGame.Launch();
        // Both objects are captured before the restart from the settings panel, so they can be
        // compared with the ones that exist after it.
        donotDestroy first = donotDestroy.Instance;
        gameController firstScene = gameController.gameControllerScript;
        TestGame.Run("wait 1", "click SettingsButton", "click RestartButton", "wait 1");

        // After the restart the scene's controller must be a new instance, while
        // donotDestroy.Instance must be the very same object; each of the three kept kinds must
        // exist exactly once, so the reload left no duplicate.
        Assert.NotSame(firstScene, gameController.gameControllerScript);
        Assert.Same(first, donotDestroy.Instance);
        Assert.Single(Player.AllObjects, o => o.GetComponent<donotDestroy>() != null);
        Assert.Single(Player.AllObjects, o => o.GetComponent<donotDestoryAttached>() != null);
        Assert.Single(Player.AllObjects, o => o.GetComponent<sociaDontDestory>() != null);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void WordHelpersGiveWhatTheirCodeComputes()
    {
        TestGame.Launch();
        // Takes the first loaded object that carries a challenge component.
        challenge words = Player.AllObjects.Select(o => o.GetComponent<challenge>()).First(c => c != null);

        // rearrangeWord gives a fixed ordering for "planet". shuffledWordList("abc") is sorted
        // before the compare so that its order does not matter, and "cba" is not among the five
        // expected.
        Assert.Equal("lpenat", words.rearrangeWord("planet"));
        Assert.Equal(new[] { "abc", "acb", "bac", "bca", "cab" }, words.shuffledWordList("abc").OrderBy(w => w));
        // SimilarWordScore is expected to give 1 for "cat" and "cart", 2 for the swapped "word"
        // and "wrod", and 4 when the first word is null and the second is "word".
        Assert.Equal(1, challenge.SimilarWordScore("cat", "cart"));
        Assert.Equal(2, challenge.SimilarWordScore("word", "wrod"));
        Assert.Equal(4, challenge.SimilarWordScore(null, "word"));
        // shuffledWordBag must return the same four words in some order; sorting makes the compare
        // order-free.
        Assert.Equal(new[] { "a", "b", "c", "d" }, words.shuffledWordBag(new[] { "c", "a", "d", "b" }.ToList()).OrderBy(w => w));
    }

    [Fact]
    public void BoardHelpersShuffleAndPickFromTheirLists()
    {
        TestGame.Launch();
        gameController game = gameController.gameControllerScript;
        // Four cells form an L. Each call gets its own clone, so one shuffle cannot change the
        // input of the next.
        Vector2[] cells = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(0, 1) };

        Vector2[] perfect = game.PerfectshuffleBoardPositions((Vector2[])cells.Clone());
        // Both shuffles must return a permutation of the cells; sorting each side by x and then by
        // y makes the compare independent of order.
        Assert.Equal(cells.OrderBy(c => c.x).ThenBy(c => c.y), perfect.OrderBy(c => c.x).ThenBy(c => c.y));
        Assert.Equal(cells.OrderBy(c => c.x).ThenBy(c => c.y), game.shuffleBoardPositions((Vector2[])cells.Clone()).OrderBy(c => c.x).ThenBy(c => c.y));

        // powerName may also give "none", powerNameBegin must give one of the four powers,
        // powerNameLvl2 must give only freeSwap or none, and AltpowerName must always give
        // doubleSwap.
        Assert.Contains(game.powerName(), new[] { "clueLetter", "freeSwap", "doubleSwap", "extraMove", "none" });
        Assert.Contains(game.powerNameBegin(), new[] { "clueLetter", "freeSwap", "doubleSwap", "extraMove" });
        Assert.Contains(game.powerNameLvl2(), new[] { "freeSwap", "none" });
        Assert.Equal("doubleSwap", game.AltpowerName());
        // For the two kudos texts, only that they are non-empty is checked.
        Assert.False(string.IsNullOrEmpty(game.kudosExceptional()));
        Assert.False(string.IsNullOrEmpty(game.kudosNormal()));
    }
}
