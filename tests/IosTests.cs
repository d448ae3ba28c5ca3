// iOS (UNITY_PLATFORM=IPhonePlayer): Game Center, iCloud and the native bridge (stubs/ios).
// The opponent of a Game Center match is played here through the room folder, as a second phone would.
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class IosTests : IDisposable
{
    readonly string icloud = TestGame.NewFolder();
    readonly string rooms = TestGame.NewFolder();

    public IosTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", "IPhonePlayer");
        Environment.SetEnvironmentVariable("IOS_ICLOUD_PATH", icloud);
        Environment.SetEnvironmentVariable("IOS_ROOM_PATH", rooms);
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
        Environment.SetEnvironmentVariable("IOS_ICLOUD_PATH", null);
        Environment.SetEnvironmentVariable("IOS_ROOM_PATH", null);
    }

    // A level-3 game that has clicked Play Multiplayer and been matched with the peer (tier 2).
    RoomFolder Matched()
    {
        TestGame.Launch();
        gameController.savPlayerStats["level"] = 3;
        var peer = new RoomFolder(rooms);
        peer.Seek(2);
        TestGame.Run("wait 1", "click MultiplayerButton", "wait 1");
        Assert.True(peer.TryMatch());
        return peer;
    }

    // Answers the game's roll (0x52, 1 to 8) with a higher one when the game is to be the first
    // player, a lower one for the second; with a tie when that cannot be, and the game rolls again.
    static void Roll(RoomFolder peer, bool gameFirst)
    {
        while (true)
        {
            byte[] roll = peer.Receive();
            Assert.Equal(0x52, roll[0]);
            int answer = gameFirst ? roll[1] + 1 : roll[1] - 1;
            bool tie = answer < 1 || answer > 8;
            peer.Send(new byte[] { 0x52, (byte)(tie ? roll[1] : answer) });
            TestGame.Run("wait 0.1");
            if (!tie) return;
        }
    }

    [Fact]
    public void ICloudCopyPushedOnPlayIsAdoptedByAFreshInstallAfterGameCenterSignIn()
    {
        TestGame.Launch();
        gameController.savPlayerStats["level"] = 5;
        TestGame.Run("wait 2", "click PlayButton", "wait 1");
        Assert.True(File.Exists(Path.Combine(icloud, "icloud-save")));

        TestGame.Launch();
        string screen = TestGame.Run("wait 3", "show");

        Assert.True(UnityEngine.Social.localUser.authenticated);
        Assert.Contains("Level: 5\n", screen);
        Assert.Empty(TestGame.Exceptions);
    }

    [Fact]
    public void BridgeCallsGetTheIosSideAnswers()
    {
        TestGame.Launch();
        Assert.Equal("Yelp installed: 0\n", TestGame.Run("ios yelp"));   // no app for yelp: URLs on a bare machine

        Assert.Equal("Message from iOS: hello Xcode\n", TestGame.Run("ios xcode hello Xcode", "ios message"));

        gameController.isMultiplayerGame = true;
        Assert.Equal("Message from iOS: leaving the match\n", TestGame.Run("ios leave", "ios message"));
        Assert.False(gameController.isMultiplayerGame);
    }

    // The second player waits for the first one's board, lays it out, and the match ends when the
    // opponent leaves.
    [Fact]
    public void Match_SecondPlayerLaysOutTheBoardItIsSent()
    {
        RoomFolder peer = Matched();
        Roll(peer, gameFirst: false);

        Assert.True(gameController.isMultiplayerGame);
        Assert.Equal(75, gameController.savPlayerStats["credits"]);
        Assert.Empty(gameController.gameControllerScript.GetInstantitedLetterObjects());

        string own = gameController.wordOri;
        string word = own == "CAB" ? "PAL" : "CAB";
        gameController.wordOri = word;
        gameController.boardPositions = new[] { new Vector2(-1, 1), new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(-1, 0) };
        peer.Send(PlayGamesTests.Serialize(new serializableVector2Class()));
        gameController.wordOri = own;
        TestGame.Run("wait 1");

        Assert.Equal(word, gameController.wordOri);
        Assert.Equal(3, gameController.gameControllerScript.GetInstantitedLetterObjects().Count);

        peer.Leave();
        TestGame.Run("wait 0.1");
        Assert.False(gameController.isMultiplayerGame);
        Assert.Empty(TestGame.Exceptions);
    }

    // The first player sends its board through the bridge; the opponent's win ends it and the game
    // leaves the match.
    [Fact]
    public void Match_FirstPlayerSendsItsBoardAndLosesToTheOpponent()
    {
        RoomFolder peer = Matched();
        Roll(peer, gameFirst: true);

        serializableVector2Class board = gameController.deSerializeVector2(peer.Receive());
        Assert.Equal('P', board.messageCode);
        Assert.Equal(gameController.wordOri, board.word);
        Assert.Equal(75, gameController.savPlayerStats["credits"]);

        peer.Send(PlayGamesTests.Serialize(new serializableProfileNoFbClass()));
        TestGame.Run("wait 12", "click GoButton", "wait 1");
        peer.Send(Encoding.ASCII.GetBytes("O" + board.word));
        TestGame.Run("wait 1");

        Assert.Equal(TestGame.Text("OpponentName") + " Won The Game!", TestGame.Text("OpponentWonText"));
        while (peer.Receive() != null) { }
        Assert.True(peer.PeerLeft);
        Assert.Empty(TestGame.Exceptions);
    }

    // Matchmaking cancelled on the Game Center screen: back home, nothing charged, no ticket left.
    [Fact]
    public void Matchmaking_CancelledBringsBackTheHomeScreen()
    {
        TestGame.Launch();
        gameController.savPlayerStats["level"] = 3;
        TestGame.Run("wait 1", "click MultiplayerButton", "wait 1");
        Assert.Equal("Connecting...", TestGame.Text("MultiplayerButtonText"));

        TestGame.Run("ios cancel", "wait 1");

        Assert.Equal("Play Multiplayer", TestGame.Text("MultiplayerButtonText"));
        Assert.Equal(100, gameController.savPlayerStats["credits"]);
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(rooms, "waiting", "2")));
        Assert.Empty(TestGame.Exceptions);
    }
}
