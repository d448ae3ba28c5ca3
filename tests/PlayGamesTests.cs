// Google Play Games sign-in, leaderboard and achievements, multiplayer and cloud save. The opponent is
// played here through the room folder, as a second phone would.
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Firebase.Analytics;
using GooglePlayGames;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class PlayGamesTests
{
    static string rooms;

    static void Launch(int level)
    {
        rooms = TestGame.NewFolder();
        Environment.SetEnvironmentVariable("PLAYGAMES_ROOM_PATH", rooms);
        TestGame.Launch();
        gameController.savPlayerStats["level"] = level;
    }

    internal static byte[] Serialize(object message)
    {
        var stream = new MemoryStream();
        new BinaryFormatter().Serialize(stream, message);
        return stream.ToArray();
    }

    static bool RoomsEmpty()
    {
        return Directory.GetFileSystemEntries(Path.Combine(rooms, "rooms")).Length == 0;
    }

    [Fact]
    public void SignIn_ShowsLeaderboardAndAchievements()
    {
        Launch(1);
        TestGame.Run("wait 1", "click LeaderboardButton", "click AchievementsButton");

        var lines = Player.Log.Select(l => l.message).ToList();
        Assert.Contains("Play Games: leaderboard UI shown", lines);
        Assert.Contains("Play Games: achievements UI shown", lines);
        Assert.Contains("leaderboard_opened", FirebaseAnalytics.Events);
    }

    // The peer waits first (p_1), so it sends the board: one move from solved, letters at (-1,1),
    // (0,0) and (1,1). The game lays it out, shows the peer's card and progress and wins.
    [Fact]
    public void Match_ReceiverPlaysTheSendersBoardAndWins()
    {
        Launch(3);
        var peer = new RoomFolder(rooms);
        peer.Seek(2);
        TestGame.Run("wait 1", "click MultiplayerButton", "wait 1");

        Assert.True(peer.TryMatch());
        Assert.Equal("p_1", gameController.opponentW);
        Assert.Equal(75, gameController.savPlayerStats["credits"]);
        Assert.Contains("Multiplayer_game_3_75", FirebaseAnalytics.Events);
        Assert.Empty(gameController.gameControllerScript.GetInstantitedLetterObjects());

        string own = gameController.wordOri;
        string word = own == "CAB" ? "PAL" : "CAB";
        gameController.wordOri = word;
        gameController.boardPositions = new[] { new Vector2(-1, 1), new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 1), new Vector2(-1, 0) };
        peer.Send(Serialize(new serializableVector2Class()));
        gameController.wordOri = own;
        peer.Send(Serialize(new serializableProfileNoFbClass()));
        peer.Send(Encoding.ASCII.GetBytes("U" + word[0]));
        string screen = TestGame.Run("wait 12", "click GoButton", "wait 2", "show");

        Assert.Equal(word, gameController.wordOri);
        Assert.Equal(new[] { "(-1,1)", "(0,0)", "(1,1)" }, gameController.gameControllerScript.GetInstantitedLetterObjects()
            .Select(l => "(" + l.transform.localPosition.x + "," + l.transform.localPosition.y + ")"));
        Assert.Contains("OpponentLevel: LEVEL 3\n", screen);
        Assert.Contains("opponent progress: . . . . . " + word[0] + " . . . . .\n", screen);

        TestGame.Run("drag 0,0 0,1", "wait 1");
        Assert.Equal(125, gameController.savPlayerStats["credits"]);
        byte[] last = null;
        for (byte[] m = peer.Receive(); m != null; m = peer.Receive()) last = m;
        Assert.Equal((byte)'O', last[0]);

        peer.Leave();
        TestGame.Run("wait 1");
        Assert.False(PlayGamesPlatform.Instance.RealTime.IsRoomConnected());
        Assert.True(RoomsEmpty());
        Assert.Empty(TestGame.Exceptions);
    }

    // The game waits first, so it sends its board; the peer solves first.
    [Fact]
    public void Match_SenderLosesAndLeavesTheRoom()
    {
        Launch(3);
        TestGame.Run("wait 1", "click MultiplayerButton", "wait 1");
        var peer = new RoomFolder(rooms);
        peer.Seek(2);
        TestGame.Run("wait 1");

        Assert.Equal("p_2", gameController.opponentW);
        serializableVector2Class board = gameController.deSerializeVector2(peer.Receive());
        Assert.Equal('P', board.messageCode);
        Assert.Equal(gameController.wordOri, board.word);

        peer.Send(Serialize(new serializableProfileNoFbClass()));
        TestGame.Run("wait 12", "click GoButton", "wait 1");
        peer.Send(Encoding.ASCII.GetBytes("O" + board.word));
        TestGame.Run("wait 1");

        Assert.Equal(TestGame.Text("OpponentName") + " Won The Game!", TestGame.Text("OpponentWonText"));
        Assert.Equal(75, gameController.savPlayerStats["credits"]);
        while (peer.Receive() != null) { }
        Assert.True(peer.PeerLeft);
        Assert.Empty(TestGame.Exceptions);
    }

    // An opponent's message holding any other type than the game's message classes is refused unread.
    [Fact]
    public void Match_AMessageOfAnotherTypeIsRefused()
    {
        byte[] other = Serialize(new Version(1, 0));

        Assert.Throws<SerializationException>(() => gameController.deSerializeVector2(other));
        Assert.Throws<SerializationException>(() => gameController.DeserializeProfile(other));
        Assert.Throws<SerializationException>(() => gameController.DeserializeNoFbProfile(other));
    }

    // Below level 3 the button does nothing; with no opponent the match fails after a minute and
    // the home screen comes back, with the credits kept and no ticket left behind.
    [Fact]
    public void Matchmaking_GateAndNoOpponent()
    {
        Launch(2);
        TestGame.Run("wait 1", "click MultiplayerButton", "wait 1");
        Assert.Equal("Reach Level 3 To Play Multiplayer", TestGame.Text("MultiplayerButtonText"));
        Assert.False(Directory.Exists(Path.Combine(rooms, "waiting")));

        gameController.savPlayerStats["level"] = 3;
        TestGame.Run("wait 1", "click MultiplayerButton", "wait 30");
        Assert.Equal("Connecting...", TestGame.Text("MultiplayerButtonText"));
        TestGame.Run("wait 31");

        Assert.Equal("Play Multiplayer", TestGame.Text("MultiplayerButtonText"));
        Assert.Equal(100, gameController.savPlayerStats["credits"]);
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(rooms, "waiting", "2")));
        Assert.False(gameController.isMultiplayerGame);
    }

    // A profile of a higher level saved to the cloud (by the game's own save path) is adopted at
    // the next start on a fresh phone; with no cloud copy, the local profile is pushed.
    [Fact]
    public void CloudSave_HigherLevelIsAdoptedAtStart()
    {
        Launch(1);
        string cloud = Environment.GetEnvironmentVariable("PLAYGAMES_CLOUD_PATH");
        TestGame.Run("wait 1");
        Assert.True(File.Exists(Path.Combine(cloud, "wordpuzzle")));
        gameController.savPlayerStats["level"] = 7;
        saveLoadManager.saveCloudPlayer();

        string phone = TestGame.NewFolder();
        Directory.CreateDirectory(Path.Combine(phone, "cloud"));
        File.Copy(Path.Combine(cloud, "wordpuzzle"), Path.Combine(phone, "cloud", "wordpuzzle"));
        TestGame.Launch(phone);
        TestGame.Run("wait 2");

        Assert.Equal(7, gameController.savPlayerStats["level"]);
        Assert.Equal("7", TestGame.Text("Level"));
        Assert.Equal(7, saveLoadManager.LoadPLayer().playerStats["level"]);
        Assert.Empty(TestGame.Exceptions);
    }

    // The cloud's answer can come after the scene has restarted, when the new scene loaded no profile
    // of its own: it is merged all the same.
    [Fact]
    public void CloudSave_ACopyArrivingAfterARestartIsMerged()
    {
        Launch(7);
        saveLoadManager.saveCloudPlayer();
        byte[] cloudCopy = File.ReadAllBytes(Path.Combine(Environment.GetEnvironmentVariable("PLAYGAMES_CLOUD_PATH"), "wordpuzzle"));

        TestGame.Launch();
        saveLoadManager.hasCloudDataLoaded = false;   // the sign-in has not answered yet
        TestGame.Run("wait 1", "click SettingsButton", "click RestartButton", "wait 1");
        saveLoadManager.ProcessCloudData(cloudCopy);
        TestGame.Run("wait 2");

        Assert.Equal(7, gameController.savPlayerStats["level"]);
        Assert.Equal("7", TestGame.Text("Level"));
        Assert.Empty(TestGame.Exceptions);
    }
}
