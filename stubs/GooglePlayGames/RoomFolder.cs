// Stand-in transport for real-time matches (not part of any SDK): two processes pointed at the same
// room folder (setting PLAYGAMES_ROOM_PATH) that seek the same variant are matched, and their
// messages pass as files through that folder. No network; the caller polls, once a frame.
// Layout: waiting/<variant>/<ticket>/p_1 while a player waits; rooms/<ticket>/<participant>/ holds
// that participant's incoming messages (*.msg, in order) and "left" once the peer has gone.
using System;
using System.IO;
using System.Linq;

namespace UnityStandIn
{
    public sealed class RoomFolder
    {
        readonly string root;
        string ticket;   // our ticket under waiting/ while no one has joined
        string room;     // the room folder once matched
        int sent;
        bool exitHooked;

        public RoomFolder() : this(DefaultRoot) { }

        public RoomFolder(string root) { this.root = root; }

        public static string DefaultRoot
        {
            get { return Settings.Folder("PLAYGAMES_ROOM_PATH", "wordgame-rooms"); }
        }

        /// <summary>"p_1" for the player who waited, "p_2" for the one who joined; null until matched.</summary>
        public string SelfId { get; private set; }
        public string PeerId { get; private set; }

        /// <summary>Joins the longest-waiting player of this variant, or waits as p_1 for one to join.</summary>
        public void Seek(uint variant)
        {
            if (!exitHooked)
            {
                exitHooked = true;
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Leave();
            }
            string waiting = Path.Combine(root, "waiting", variant.ToString());
            Directory.CreateDirectory(waiting);
            Directory.CreateDirectory(Path.Combine(root, "rooms"));
            foreach (string other in Directory.GetDirectories(waiting).OrderBy(d => d, StringComparer.Ordinal))
            {
                string taken = Path.Combine(root, "rooms", Path.GetFileName(other));
                try { Directory.Move(other, taken); }
                catch (IOException) { continue; }   // another player took it first
                Directory.CreateDirectory(Path.Combine(taken, "p_2"));
                Enter(taken, "p_2", "p_1");
                return;
            }
            string name = DateTime.UtcNow.Ticks.ToString("D19") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string made = Path.Combine(root, "tmp", name);
            Directory.CreateDirectory(Path.Combine(made, "p_1"));
            ticket = Path.Combine(waiting, name);
            Directory.Move(made, ticket);
        }

        /// <summary>True once both players are in the room.</summary>
        public bool TryMatch()
        {
            if (room != null) return true;
            if (ticket == null) return false;
            string taken = Path.Combine(root, "rooms", Path.GetFileName(ticket));
            if (!Directory.Exists(Path.Combine(taken, "p_2"))) return false;
            Enter(taken, "p_1", "p_2");
            return true;
        }

        public void Send(byte[] data)
        {
            string inbox = Path.Combine(room, PeerId);
            string file = Path.Combine(inbox, (++sent).ToString("D8") + "-" + SelfId);
            File.WriteAllBytes(file + ".tmp", data);
            File.Move(file + ".tmp", file + ".msg");
        }

        /// <summary>The peer's next message, or null when none is waiting.</summary>
        public byte[] Receive()
        {
            string next = Directory.GetFiles(Path.Combine(room, SelfId), "*.msg").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (next == null) return null;
            byte[] data = File.ReadAllBytes(next);
            File.Delete(next);
            return data;
        }

        /// <summary>True when the peer has left and all its messages have been received.</summary>
        public bool PeerLeft
        {
            get
            {
                string inbox = Path.Combine(room, SelfId);
                return File.Exists(Path.Combine(inbox, "left")) && Directory.GetFiles(inbox, "*.msg").Length == 0;
            }
        }

        /// <summary>Withdraws the ticket, or tells the peer we left; the last to leave removes the room.</summary>
        public void Leave()
        {
            if (ticket != null)
            {
                string gone = Path.Combine(root, "tmp", Path.GetFileName(ticket) + "-gone");
                try
                {
                    Directory.Move(ticket, gone);
                    Directory.Delete(gone, true);
                    ticket = null;
                    return;
                }
                catch (IOException)
                {   // a player took the ticket just now
                    string taken = Path.Combine(root, "rooms", Path.GetFileName(ticket));
                    Directory.CreateDirectory(Path.Combine(taken, "p_2"));
                    Enter(taken, "p_1", "p_2");
                }
            }
            if (room == null) return;
            if (File.Exists(Path.Combine(room, SelfId, "left"))) Directory.Delete(room, true);
            else File.WriteAllText(Path.Combine(room, PeerId, "left"), SelfId);
            room = null;
            SelfId = PeerId = null;
        }

        void Enter(string folder, string self, string peer)
        {
            ticket = null;
            room = folder;
            SelfId = self;
            PeerId = peer;
        }
    }
}
