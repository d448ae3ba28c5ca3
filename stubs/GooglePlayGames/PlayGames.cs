// Stand-in for Google Play Games (not the real SDK): sign-in succeeds; leaderboard and achievement
// UIs are logged; saved games are files in the cloud folder (setting PLAYGAMES_CLOUD_PATH);
// real-time rooms go through the room folder (UnityStandIn.RoomFolder, setting PLAYGAMES_ROOM_PATH),
// and their callbacks come on the main thread, from a helper object's Update as in the real plugin.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        bool IsRoomConnected();
        void LeaveRoom();
        void SendMessage(bool reliable, string participantId, byte[] data);
        Participant GetSelf();
        List<Participant> GetConnectedParticipants();
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public class Participant
    {
        public Participant(string participantId) { ParticipantId = participantId; }

        public string ParticipantId { get; private set; }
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

        public void Authenticate(Action<bool> completed)
        {
            // Calls back with true before returning, without the sign-in UI or the failures the
            // plugin can give.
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

    // One room at a time; matchmaking without an opponent gives up after a minute of game time.
    class RealTimeClient : IRealTimeMultiplayerClient
    {
        const float MatchTimeout = 60f;
        RoomFolder room;
        RealTimeMultiplayerListener listener;
        bool connected, peerGone;
        float waited;

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            this.listener = listener;
            connected = peerGone = false;
            waited = 0;
            if (room != null) room.Leave();   // a quick game still waiting from before
            room = new RoomFolder();
            // minOpponents and maxOpponents are ignored: a room always pairs exactly two players,
            // whatever counts are asked for.
            room.Seek(variant);
            PlayGamesHelperObject.CreateObject();
        }

        // Once a frame: the match, then at most one message or the peer's leaving.
        internal void Poll()
        {
            if (room == null || peerGone) return;
            if (!connected)
            {
                if (room.TryMatch())
                {
                    connected = true;
                    listener.OnRoomConnected(true);
                }
                else if ((waited += UnityEngine.Time.deltaTime) > MatchTimeout)
                {
                    room.Leave();
                    room = null;
                    listener.OnRoomConnected(false);
                }
                return;
            }
            byte[] data = room.Receive();
            if (data != null)
            {
                listener.OnRealTimeMessageReceived(true, room.PeerId, data);
            }
            else if (room.PeerLeft)
            {
                peerGone = true;
                listener.OnPeersDisconnected(new[] { room.PeerId });
            }
        }

        public bool IsRoomConnected() { return connected; }

        public void LeaveRoom()
        {
            if (room == null) return;
            room.Leave();
            room = null;
            connected = false;
            listener.OnLeftRoom();
        }

        public void SendMessage(bool reliable, string participantId, byte[] data)
        {
            // The reliable flag is ignored: each message reaches the peer in order, and the
            // receiver is always told it was reliable; a message to any other id is dropped
            // without notice.
            if (connected && !peerGone && participantId == room.PeerId) room.Send(data);
        }

        public Participant GetSelf() { return connected ? new Participant(room.SelfId) : null; }

        public List<Participant> GetConnectedParticipants()
        {
            var list = new List<Participant>();
            if (connected)
            {
                list.Add(new Participant(room.SelfId));
                if (!peerGone) list.Add(new Participant(room.PeerId));
            }
            return list;
        }
    }

    // Runs the room's callbacks on the game's main thread; survives scene loads.
    class PlayGamesHelperObject : UnityEngine.MonoBehaviour
    {
        static PlayGamesHelperObject instance;

        internal static void CreateObject()
        {
            if (instance != null) return;
            var go = new UnityEngine.GameObject("PlayGames_QueueRunner");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PlayGamesHelperObject>();
        }

        void Update()
        {
            ((RealTimeClient)PlayGamesPlatform.Instance.RealTime).Poll();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        /// <summary>
        /// Takes a file name and reports a bool, where the plugin's client takes an opened game's
        /// metadata and reports a SavedGameRequestStatus.
        /// </summary>
        void ReadBinaryData(string fileName, Action<bool, byte[]> completed);
        void CommitUpdate(string fileName, byte[] data, Action<bool> completed);
    }
}
