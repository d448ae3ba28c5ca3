// Stand-in for Google Play Games (not the real SDK): sign-in succeeds; leaderboard and achievement
// UIs are logged; saved games are files in the cloud folder (setting PLAYGAMES_CLOUD_PATH).
using System;
using System.IO;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface IRealTimeMultiplayerClient
    {
        bool IsRoomConnected();
        void LeaveRoom();
        void SendMessage(bool reliable, string participantId, byte[] data);
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi.Multiplayer;
    using GooglePlayGames.BasicApi.SavedGame;

    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

        public static PlayGamesPlatform Instance { get { return instance; } }

        public IRealTimeMultiplayerClient RealTime { get; } = new RealTimeClient();

        public ISavedGameClient SavedGame { get; } = new SavedGameFolder();

        public bool IsAuthenticated { get; private set; }

        public void Authenticate(Action<bool> completed)
        {
            IsAuthenticated = true;
            completed(true);
        }

        public void ShowAchievementsUI()
        {
            UnityEngine.Debug.Log("Play Games: achievements UI shown");
        }

        public void ShowLeaderboardUI()
        {
            UnityEngine.Debug.Log("Play Games: leaderboard UI shown");
        }
    }

    class SavedGameFolder : ISavedGameClient
    {
        static string Folder
        {
            get { return UnityStandIn.Settings.Folder("PLAYGAMES_CLOUD_PATH", "wordgame-cloud"); }
        }

        public void ReadBinaryData(string fileName, Action<bool, byte[]> completed)
        {
            string path = Path.Combine(Folder, fileName);
            if (File.Exists(path))
            {
                completed(true, File.ReadAllBytes(path));
            }
            else
            {
                completed(false, null);
            }
        }

        public void CommitUpdate(string fileName, byte[] data, Action<bool> completed)
        {
            File.WriteAllBytes(Path.Combine(Folder, fileName), data);
            completed(true);
        }
    }

    class RealTimeClient : IRealTimeMultiplayerClient
    {
        public bool IsRoomConnected() { return false; }

        public void LeaveRoom() { }

        public void SendMessage(bool reliable, string participantId, byte[] data) { }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        void ReadBinaryData(string fileName, Action<bool, byte[]> completed);
        void CommitUpdate(string fileName, byte[] data, Action<bool> completed);
    }
}
