// Job 21: Facebook login and its quest, a friend invite and its quest, the profile photo and first
// name (and the profile sent in a match), a received challenge played to a win.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using Firebase.Auth;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class FacebookTests : IDisposable
{
    readonly string requests = TestGame.NewFolder();

    public FacebookTests()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_REQUESTS_PATH", requests);
    }

    public void Dispose()
    {
        FB.LogOut();   // the stand-in's login lives in the process, past the launch
        FirebaseAuth.DefaultInstance.SignOut();
        Environment.SetEnvironmentVariable("FACEBOOK_REQUESTS_PATH", null);
    }

    [Fact]
    public void LoginFromTheQuestSignsInCountsTheQuestAndOpensMultiplayer()
    {
        TestGame.Launch();
        TestGame.Run("wait 1");
        DealThirdQuest("Touch To Login To Facebook");
        TestGame.Run("click Quest3Button", "click SocialButton");

        Assert.True(FB.IsLoggedIn);
        Assert.Equal("Sam Player", FirebaseAuth.DefaultInstance.CurrentUser.DisplayName);
        Assert.Equal(1, gameController.savFitueValues["fblogin"]);
        Assert.Equal(0, gameController.savCurrentQuestData[2]["Touch To Login To Facebook"]);
        Assert.NotNull(Player.FindActive("MultiplayerPanel"));
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void InviteFromTheQuestSendsARequestAndCountsTheQuest()
    {
        TestGame.Launch();
        TestGame.Run("wait 1", "click SocialButton", "click FacebookLoginButton");
        DealThirdQuest("Touch To Invite A Friend");
        TestGame.Run("click Quest3Button");

        Assert.Equal(2, gameController.savFitueValues["fblogin"]);
        Assert.Equal(0, gameController.savCurrentQuestData[2]["Touch To Invite A Friend"]);
        Assert.Single(Directory.GetFiles(requests));
    }

    [Fact]
    public void ProfileGetsPhotoAndFirstNameAndFillsTheOpponentCard()
    {
        TestGame.Launch();
        TestGame.Run("wait 2", "click SocialButton", "click FacebookLoginButton", "wait 20");

        Assert.NotNull(Find("ProfilePicture").GetComponent<Image>().sprite);
        Assert.Equal("Sam", HomeTimeAnim.currentUName);
        gameController.unloadBoardPosOnmessRecvd(gameController.gameControllerScript.serializeAsProfileClass());
        TestGame.Run("wait 1");
        Assert.Equal("Sam", Find("OpponentName").GetComponent<Text>().text);
        Assert.Equal("LEVEL 1", Find("OpponentLevel").GetComponent<Text>().text);
        Assert.NotNull(Find("OpponentPhoto").GetComponent<Image>().sprite);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void AReceivedChallengeIsPlayedToAWinOnce()
    {
        SendChallenge();
        TestGame.Launch();
        TestGame.Run("wait 1", "click SocialButton", "click FacebookLoginButton", "wait 0.1");
        Assert.Equal("Play Challenge", Text("PlayButtonText"));
        TestGame.Run("click PlayButton", "wait 5");
        Assert.Equal("A small domesticated carnivore", Text("Trivia"));
        Assert.Equal("2", Text("PickAnotherCost"));
        TestGame.Run("click GoButton", "wait 1");
        TestGame.Run(SolveBoard("CAT"));
        TestGame.Run("wait 1");
        Assert.Equal("Sucess", Text("ChallengeText"));

        TestGame.Run("click SettingsButton", "click RestartButton", "wait 2");
        Assert.Equal("PLAY", Text("PlayButtonText"));
        Assert.Single(Directory.GetFiles(requests));   // the invite is left
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void AChallengeFromTheMultiplayerPanelIsPlayedOnAShownBoard()
    {
        SendChallenge();
        TestGame.Launch();
        TestGame.Run("wait 1", "click SocialButton", "click FacebookLoginButton", "click LaterButton", "click PlayChallengeButton", "wait 1");
        Assert.True(gameController.gameControllerScript.letterBoard.activeInHierarchy);
        TestGame.Run(SolveBoard("CAT"));
        TestGame.Run("wait 1");
        Assert.Equal("Sucess", Text("ChallengeText"));
    }

    // A friend (user 1001) sends user 1000 an invite, then a challenge, through the stand-in's send call.
    static void SendChallenge()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "1001");
        FB.AppRequest("Come and play", new[] { "1000" });
        FB.AppRequest("Can you solve this?", new[] { "1000" }, data: "cat|A small domesticated carnivore");
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
    }

    // Level 2 with the first two quests done, so that the third (given) one is tracked.
    static void DealThirdQuest(string quest)
    {
        gameController.savPlayerStats["level"] = 2;
        gameController.savQuestTimer = DateTime.Now;
        gameController.savCurrentQuestData = new Dictionary<int, Dictionary<string, int>>
        {
            { 0, new Dictionary<string, int> { { "Solve 3 Words In A Row ", 0 } } },
            { 1, new Dictionary<string, int> { { "Solve 5 Words", 0 } } },
            { 2, new Dictionary<string, int> { { quest, 1 } } },
        };
        gameController.savQuestReward = new[] { "20 Credits", "5 Powercells", "100 credits" };
        gameController.savQuestRewardClaimed = new[] { 1, 1, 0 };
        TestGame.Run("click QuestButton");
    }

    static GameObject Find(string name) => Player.AllObjects.First(go => go.name == name);

    static string Text(string name) => Player.FindActive(name).GetComponent<Text>().text;

    // The slides that solve the board (breadth-first), the word's cells in gameLayout's order.
    static string[] SolveBoard(string word)
    {
        Transform board = gameController.gameControllerScript.letterBoard.transform;
        var cells = new Dictionary<(int x, int y), char>();
        for (int i = 0; i < board.childCount; i++)
        {
            GameObject tile = board.GetChild(i).gameObject;
            Vector3 p = tile.transform.localPosition;
            if (tile.activeSelf && (tile.tag == "letter" || tile.tag == "emptySlot"))
                cells[((int)Math.Round(p.x), (int)Math.Round(p.y))] = tile.tag == "letter" ? tile.GetComponent<SpriteRenderer>().sprite.name[0] : '_';
        }
        var keys = cells.Keys.OrderBy(c => c).ToList();
        var paths = new Dictionary<string, List<string>> { { string.Concat(keys.Select(k => cells[k])), new List<string>() } };
        var queue = new Queue<string>(paths.Keys);
        while (queue.Count > 0)
        {
            string s = queue.Dequeue();
            if (word.Select((ch, i) => (ch, i)).All(t => s[keys.IndexOf((t.i % 3 - 1, 1 - t.i / 3))] == t.ch)) return paths[s].ToArray();
            for (int a = 0; a < keys.Count; a++)
                for (int b = 0; b < keys.Count; b++)
                    if (s[a] != '_' && s[b] == '_' && Math.Abs(keys[a].x - keys[b].x) + Math.Abs(keys[a].y - keys[b].y) == 1)
                    {
                        char[] n = s.ToCharArray(); n[b] = s[a]; n[a] = '_';
                        string t = new string(n);
                        if (paths.ContainsKey(t)) continue;
                        paths[t] = paths[s].Append($"drag {keys[a].x},{keys[a].y} {keys[b].x},{keys[b].y}").ToList();
                        queue.Enqueue(t);
                    }
        }
        return null;
    }
}
