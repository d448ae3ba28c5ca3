// Facebook login and its quest, a friend invite and its quest, the profile photo and first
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
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own requests folder, and
    /// the file counts below see only that test's requests.
    /// </summary>
    readonly string requests = TestGame.NewFolder();

    public FacebookTests()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_REQUESTS_PATH", requests);
    }

    public void Dispose()
    {
        // Environment variables are process-wide, so clearing it here keeps later tests from
        // writing into this test's folder.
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
        // Logging in from the quest raises fblogin to 1, and the dealt quest count drops from 1 to
        // 0.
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
        Environment.SetEnvironmentVariable("FACEBOOK_FRIEND_IDS", ",");   // no friend to pick: cancelled, not counted
        TestGame.Run("click Quest3Button");
        Assert.Equal(1, gameController.savFitueValues["fblogin"]);
        Assert.Empty(Directory.GetFiles(requests));
        Environment.SetEnvironmentVariable("FACEBOOK_FRIEND_IDS", null);
        // With FACEBOOK_FRIEND_IDS cleared, the invite goes through. fblogin rises from 1 to 2,
        // the quest drops to 0 and exactly one request file is written.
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
        // Feeds the game's own serialized profile back in as if the opponent had sent it, so the
        // opponent card shows this player's name, level and photo.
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
        // The invite and the challenge are sent before Launch, so they already exist when this
        // user logs in.
        SendChallenge();
        TestGame.Launch();
        TestGame.Run("wait 1", "click SocialButton", "click FacebookLoginButton", "wait 0.1");
        Assert.Equal("Play Challenge", TestGame.Text("PlayButtonText"));
        TestGame.Run("click PlayButton", "wait 5");
        Assert.Equal("A small domesticated carnivore", TestGame.Text("Trivia"));
        Assert.Equal("2", TestGame.Text("PickAnotherCost"));
        TestGame.Run("click GoButton", "wait 1");
        // The board is solved with the word before the '|' in the challenge data, in capitals. The
        // text after the '|' is what the Trivia check above expects.
        TestGame.Run(TestGame.SolveBoard("CAT"));
        TestGame.Run("wait 1");
        Assert.Equal("Sucess", TestGame.Text("ChallengeText"));

        TestGame.Run("click SettingsButton", "click RestartButton", "wait 2");
        // PlayButtonText going back to PLAY after the restart shows that the challenge is offered
        // only once.
        Assert.Equal("PLAY", TestGame.Text("PlayButtonText"));
        Assert.Single(Directory.GetFiles(requests));   // the invite is left
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void AChallengeFromTheMultiplayerPanelIsPlayedOnAShownBoard()
    {
        SendChallenge();
        TestGame.Launch();
        // Another route to the same challenge: the LaterButton, then the panel's
        // PlayChallengeButton.
        TestGame.Run("wait 1", "click SocialButton", "click FacebookLoginButton", "click LaterButton", "click PlayChallengeButton", "wait 1");
        Assert.True(gameController.gameControllerScript.letterBoard.activeInHierarchy);
        TestGame.Run(TestGame.SolveBoard("CAT"));
        TestGame.Run("wait 1");
        Assert.Equal("Sucess", TestGame.Text("ChallengeText"));
    }

    // A friend (user 1001) sends user 1000 an invite, then a challenge, through the stand-in's send call.
    static void SendChallenge()
    {
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", "1001");
        FB.AppRequest("Come and play", new[] { "1000" });
        // The data holds the word and its clue, separated by '|'.
        FB.AppRequest("Can you solve this?", new[] { "1000" }, data: "cat|A small domesticated carnivore");
        // Cleared again so that code running later in the process no longer acts as user 1001.
        Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", null);
    }

    // Level 2 with the first two quests done, so that the third (given) one is tracked.
    static void DealThirdQuest(string quest)
    {
        gameController.savPlayerStats["level"] = 2;
        gameController.savQuestTimer = DateTime.Now;
        // The first two quests are marked claimed by savQuestRewardClaimed {1, 1, 0}. The third
        // starts at 1, so its completion shows as a drop to 0.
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

    /// <summary>
    /// First throws InvalidOperationException when no object has the name. When several do, it
    /// takes the first in AllObjects order.
    /// </summary>
    static GameObject Find(string name) => Player.AllObjects.First(go => go.name == name);
}
