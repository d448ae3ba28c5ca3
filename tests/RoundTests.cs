// A single-player round, the word by level band, out of moves, hearts, second look and
// another clue; the minimum-moves search of levels 20 and up.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

/// <summary>
/// Tests of single-player rounds through TestGame: solving and saving, word length by level, the
/// solver's move count, running out of moves, hearts, second look and another clue.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// The two-letter words that the draw test marks as solved, all of them or all but one.
    /// </summary>
    static readonly string[] TwoLetterWords = "GO OX PH AB XX XY MS MU AS PI AW ER DO RE MI NO AD MA IN UP ON CE BC SO BY BE YO".Split(' ');

    [Fact]
    public void ARoundIsSolvedRedeemedSavedAndTheRestartDrawsAnotherWord()
    {
        // "XX" is left out: its shuffle may leave it solved (the perfect shuffle only moves each cell).
        TestGame.LaunchProfile(() => Solved(new[] { "XX" }));
        // Read now so that the profile can be relaunched from the same folder at the end.
        string save = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        TestGame.Run("wait 1", "click PlayButton", "wait 1");
        string clue = TestGame.Text("Trivia");
        TestGame.Run("wait 0.7");
        // The text read 0.7 s later must be shorter than the first one read, and after WaitForGo
        // it must equal that first text again.
        Assert.True(TestGame.Text("Trivia").Length < clue.Length);   // being typed
        TestGame.WaitForGo();
        Assert.Equal(clue, TestGame.Text("Trivia"));
        TestGame.Run("click GoButton", "wait 1");
        // A round starts with 13 moves.
        Assert.Equal("13", TestGame.Text("MovesLeft"));

        string word = gameController.wordOri;
        string[] slides = TestGame.SolveBoard(word);
        // All slides but the last are played, so a power can be placed on a slot before the
        // winning move.
        TestGame.Run(slides.Take(slides.Length - 1).ToArray());
        // Each slide costs one move; with 3 slides the count reads 13 - 3 + 1 = 11.
        Assert.Equal((13 - slides.Length + 1).ToString(), TestGame.Text("MovesLeft"));
        gameController gc = gameController.gameControllerScript;
        gc.powerUpObjects[0].SetActive(true);   // a power showing on a slot, as activatePower puts it
        // The sum of the cells and the two redemption percentages is taken before the win; the win
        // must raise it.
        int redeemed = gameController.savPlayerInventory["battery"] + gameController.redemptionScorePercent + gameController.redemptionXpPercent;
        TestGame.Run(slides.Last(), "wait 4");

        Assert.Equal("Sucess", TestGame.Text("ChallengeText"));
        Assert.False(string.IsNullOrEmpty(TestGame.Text("KudosText")));
        Assert.Equal(word.Length, gameScore.scoreMultiplier);   // +1x a letter in easy mode
        // After the win, every letter's material is lettermat.
        Assert.All(gc.letterObjects, l => Assert.Equal("lettermat", l.GetComponent<SpriteRenderer>().material.name));
        Assert.False(gc.powerUpObjects[0].activeSelf);
        Assert.True(gameController.savPlayerInventory["battery"] + gameController.redemptionScorePercent + gameController.redemptionXpPercent > redeemed);

        TestGame.Run("click SettingsButton", "click RestartButton", "wait 2");
        Assert.Equal("PLAY", TestGame.Text("PlayButtonText"));
        // After the restart, a different word is drawn.
        Assert.NotEqual(word, gameController.wordOri);
        TestGame.Launch(save);
        TestGame.Run("wait 1");
        // Relaunching from the save shows that the solved word was stored in the solved list.
        Assert.Contains(word, challenge.solvedWordList);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void EachLevelBandDrawsAWordOfItsLengthNeverASolvedOneWhileAnyIsLeft()
    {
        // Level to word length: 1 gives 2, 2 gives 3, 20 gives 4, 50 gives 5, 100 gives 6, 150
        // gives 7, and 201 gives 8.
        foreach ((int level, int letters) in new[] { (1, 2), (2, 3), (20, 4), (50, 5), (100, 6), (150, 7), (201, 8) })
        {
            TestGame.LaunchProfile(() => gameController.savPlayerStats["level"] = level);
            TestGame.Run("wait 0.1");
            Assert.Equal(letters, gameController.wordOri.Length);
        }
        // Every two-letter word solved but one ("AW" is stored upper-case, as the board has it: "aw" was drawn again).
        TestGame.LaunchProfile(() => Solved(TwoLetterWords.Where(w => w != "GO")));
        TestGame.Run("wait 0.1");
        Assert.Equal("GO", gameController.wordOri);
        // All solved: a word is still drawn (the draw went on for ever).
        TestGame.LaunchProfile(() => Solved(TwoLetterWords));
        TestGame.Run("wait 0.1");
        Assert.Equal(2, gameController.wordOri.Length);
    }

    static void Solved(IEnumerable<string> words)
    {
        // Sets the solved list and saves it through the word-list path, so the launched profile
        // starts with it.
        challenge.solvedWordList = words.ToList();
        saveLoadManager.SaveWordList();
    }

    [Fact]
    public void AtLevel20TheMovesAreTheFewestSlidesAndThoseSolveIt()
    {
        TestGame.LaunchProfile(() => gameController.savPlayerStats["level"] = 20);
        TestGame.PlayAndGo();
        string[] slides = TestGame.SolveBoard(gameController.wordOri);
        // From level 20, the moves equal the number of slides SolveBoard finds for the laid-out
        // board.
        Assert.Equal(slides.Length, gameController.totalMoves);
        Assert.Equal(slides.Length.ToString(), TestGame.Text("MovesLeft"));

        TestGame.Run(slides);
        // After the last slide the moves are exactly 0, yet success shows and the out-of-moves
        // pop-up does not.
        TestGame.Run("wait 4");
        Assert.Equal("Sucess", TestGame.Text("ChallengeText"));
        Assert.Null(Player.FindActive("OutOfMovesPop"));
    }

    [Fact]
    public void TheSearchCountsSlidesToTheSolutionAndTakesLettersOfOneCharacterAsInterchangeable()
    {
        TestGame.Launch();
        // For TOOT on reversed cells the count must be 0, because swapped equal letters already
        // spell the word; ABCDEFGH reversed must take 28 slides.
        Assert.Equal(0, FewestSlides("TOOT", 3, 2, 1, 0));   // both T and both O swapped
        Assert.Equal(28, FewestSlides("ABCDEFGH", 7, 6, 5, 4, 3, 2, 1, 0));   // 8 letters: the two top rows of the 5x5 board
    }

    // Letter i stands on the cell given (cells in gameLayout's order, the word's first); the moves the search sets.
    static int FewestSlides(string word, params int[] cells)
    {
        // Targets 0 to len-1 are the word's cells in order, and the two after them are the empty
        // cells.
        List<Vector2> relevant = Enumerable.Range(0, word.Length + 2).Select(i => TestGame.Target(word, i)).Select(t => new Vector2(t.x, t.y)).ToList();
        gameController.wordOri = word;
        // Passes the two empty cells, the cells the letters stand on in the given order, the
        // word's targets, and all of these cells.
        gameController.gameControllerScript.GetComponent<SolutionCalculator>().MinimumMovesToSolve(
            relevant.Skip(word.Length).ToList(), cells.Select(c => relevant[c]).ToList(), relevant.Take(word.Length).ToList(), relevant);
        // The search also writes the count into movesText, and the assert keeps the two in step.
        Assert.Equal(gameController.totalMoves.ToString(), gameController.gameControllerScript.movesText.text);
        return gameController.totalMoves;
    }

    [Fact]
    public void OutOfMovesShowsThePopUpAnAdGivesThreeMoreAndGivingUpCostsAHeart()
    {
        TestGame.LaunchProfile(() => gameController.savPlayerStats["level"] = 5);
        TestGame.PlayAndGo();
        // Spending every move without solving brings up the pop-up.
        TestGame.Run(Wiggle(gameController.totalMoves));
        Assert.Equal("Out of moves!", TestGame.Text("OutOfMovesPop"));

        TestGame.Run("click ContinueButton", "wait 1");
        Assert.Null(Player.FindActive("OutOfMovesPop"));
        // Continuing through the ad gives three more moves; spending them brings the pop-up back.
        Assert.Equal("3", TestGame.Text("MovesLeft"));
        TestGame.Run(Wiggle(3));
        Assert.NotNull(Player.FindActive("OutOfMovesPop"));

        TestGame.Run("click GiveUpButton", "wait 2");
        // Giving up costs a heart, from a full 3 down to 2, and sets the heart timer to now; the
        // format holds minutes only, so a 0 to 2 minute range is allowed.
        Assert.Equal(2, gameController.savPlayerStats["hearts"]);
        Assert.InRange((DateTime.Now - DateTime.ParseExact(gameController.savPlayerHeartTimer, "yyyyMMddHHmm", null)).TotalMinutes, 0, 2);
        Assert.Equal("PLAY", TestGame.Text("PlayButtonText"));
        Assert.Empty(TestGame.Exceptions);
    }

    // n slides of one letter into an empty neighbour and back, the first one leaving the board unsolved.
    static string[] Wiggle(int n)
    {
        var board = TestGame.Board();
        string word = gameController.wordOri;
        // Tries each letter with each empty orthogonal neighbour and takes the first move that
        // leaves some target cell without its letter, so the first drag always unsolves; even
        // drags go there and odd drags come back, and the result is null when no such move exists.
        foreach (var a in board.Keys.Where(k => board[k] != '_'))
            foreach (var b in board.Keys.Where(k => board[k] == '_' && Math.Abs(k.x - a.x) + Math.Abs(k.y - a.y) == 1))
            {
                // A copy of the board with that one move applied.
                var after = new Dictionary<(int x, int y), char>(board) { [a] = '_', [b] = board[a] };
                if (Enumerable.Range(0, word.Length).Any(i => after[TestGame.Target(word, i)] != word[i]))
                    return Enumerable.Range(0, n).Select(k => k % 2 == 0 ? $"drag {a.x},{a.y} {b.x},{b.y}" : $"drag {b.x},{b.y} {a.x},{a.y}").ToArray();
            }
        return null;
    }

    [Fact]
    public void QuittingTheLastHeartTurnsPlayIntoGetHearts()
    {
        TestGame.LaunchProfile(() =>
        {
            gameController.savPlayerStats["hearts"] = 1;
            gameController.savPlayerHeartTimer = DateTime.Now.ToString("yyyyMMddHHmm");
        });
        TestGame.PlayAndGo();
        // Quitting in the middle of a round costs the last heart.
        TestGame.Run("click SettingsButton", "click QuitButton", "wait 2");
        Assert.Equal(0, gameController.savPlayerStats["hearts"]);
        Assert.Equal("Get Hearts", TestGame.Text("PlayButtonText"));
        TestGame.Run("click PlayButton");
        Assert.NotNull(Player.FindActive("GetHeartsPop"));
    }

    [Fact]
    public void HeartsComeBackOneEveryThirtyMinutesFromTheTimer()
    {
        // Each case is hearts, minutes since the timer, and the expected hearts: 1 at 31 minutes
        // gives 2, 2 at 10 minutes stays 2, and 0 at 95 minutes gives 3, which is full.
        foreach ((int hearts, int minutesAgo, int after) in new[] { (1, 31, 2), (2, 10, 2), (0, 95, 3) })
        {
            TestGame.LaunchProfile(() =>
            {
                gameController.savPlayerStats["hearts"] = hearts;
                gameController.savPlayerHeartTimer = DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyyMMddHHmm");
            });
            TestGame.Run("wait 51");   // two ticks of the heart timer (1 to 2 at 30 minutes went on to 3 at the next)
            Assert.Equal(after, gameController.savPlayerStats["hearts"]);
            // HeartTimer reads FULL only at 3 hearts.
            Assert.Equal(after == 3, TestGame.Text("HeartTimer") == "FULL");
        }
    }

    [Fact]
    public void SecondLookCostsAMoveAndAnotherClueAsksForFacebookThenCostsTwoCredits()
    {
        // Facebook requests go to a fresh folder, and the variable is cleared at the end.
        Environment.SetEnvironmentVariable("FACEBOOK_REQUESTS_PATH", TestGame.NewFolder());
        TestGame.Launch();
        TestGame.Run("wait 1", "click PlayButton");
        TestGame.WaitForGo();
        TestGame.Run("click PickAnotherClueButton");
        // Without a Facebook login, the first pick-another-clue opens the Facebook pop-up and
        // costs no credits.
        Assert.NotNull(Player.FindActive("FacebookPop"));
        Assert.Equal(100, gameController.savPlayerStats["credits"]);
        TestGame.Run("click FacebookPopLoginButton", "click FacebookPopCloseButton", "click GoButton", "click SecondLookButton");
        // Second look costs one move, from 13 to 12, and hides its button.
        Assert.Equal("12", TestGame.Text("MovesLeft"));
        Assert.Null(Player.FindActive("SecondLookButton"));

        TestGame.Run("click SettingsButton", "click RestartButton", "wait 2", "click PlayButton", "wait 1");
        gameController round = gameController.gameControllerScript;
        Assert.Equal("2", TestGame.Text("PickAnotherCost"));
        TestGame.Run("click PickAnotherClueButton", "wait 2");
        // After the restart another clue costs 2 credits, from 100 to 98.
        Assert.Equal(98, gameController.savPlayerStats["credits"]);
        Assert.NotSame(round, gameController.gameControllerScript);   // reloaded,
        Assert.Null(Player.FindActive("PlayButton"));                 // and the new clue's round started by itself
        Assert.Empty(TestGame.Exceptions);
        // Clears the variable so that later tests in the same process do not write requests there.
        Environment.SetEnvironmentVariable("FACEBOOK_REQUESTS_PATH", null);
    }
}
