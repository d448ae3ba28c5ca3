// Stand-in for the game's native iOS side (not the real plugin): the half that is not plain buffers
// (those are ios/bridge.c, in lib__Internal.so). It hands the settings to the C side and plays the
// Game Center match: two iOS hosts whose room folder (setting IOS_ROOM_PATH) is the same and that
// ask for the same level tier are matched (RoomFolder). As the native side does through
// UnitySendMessage, it calls UnityIOSBridge.RecieveMessageFromIos with "gameready" (matched),
// "message" (the bytes wait in the C side), "disconnected" (the peer left) and "cancelled".
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

namespace UnityStandIn
{
    public static class IosHost
    {
        [DllImport("__Internal")]
        static extern void IosHost_SetSetting(string name, string value);

        [DllImport("__Internal")]
        static extern void IosHost_Reset();

        [DllImport("__Internal")]
        static extern int IosHost_TakeMatchmaking();

        [DllImport("__Internal")]
        static extern int IosHost_TakeLeave();

        [DllImport("__Internal")]
        static extern int IosHost_NextMessageLength();

        [DllImport("__Internal")]
        static extern void IosHost_TakeMessage(byte[] buffer);

        [DllImport("__Internal")]
        static extern void IosHost_PutMessage(byte[] bytes, int len);

        [DllImport("__Internal")]
        static extern void IosHost_Console(string line);

        static RoomFolder match;   // from matchmaking until left
        static bool matched;

        // Player.Start on iOS: the settings as they are now, no match, message or matchmaking left over.
        internal static void Reset()
        {
            IosHost_SetSetting("IOS_ICLOUD_PATH", Settings.Folder("IOS_ICLOUD_PATH", "wordgame-icloud"));
            IosHost_Reset();
            Leave();
        }

        // Once a frame on iOS, before the scripts' Update: what the game asked for, then the match's news.
        internal static void Frame()
        {
            if (IosHost_TakeLeave() != 0) Leave();
            int tier = IosHost_TakeMatchmaking();
            if (tier != 0)
            {
                Leave();
                match = new RoomFolder(Settings.Folder("IOS_ROOM_PATH", "wordgame-gamecenter"));
                match.Seek((uint)tier);
            }
            if (match == null) return;
            if (!matched)
            {
                if (!match.TryMatch()) return;
                matched = true;
                IosHost_Console("match found");
                SendToUnity("gameready");
            }
            for (int len; match != null && (len = IosHost_NextMessageLength()) >= 0;)
            {
                byte[] bytes = new byte[len];
                IosHost_TakeMessage(bytes);
                match.Send(bytes);
            }
            for (byte[] bytes; match != null && (bytes = match.Receive()) != null;)
            {
                IosHost_PutMessage(bytes, bytes.Length);
                SendToUnity("message");
            }
            if (match != null && match.PeerLeft)
            {
                Leave();
                IosHost_Console("the opponent left");
                SendToUnity("disconnected");
            }
        }

        // The Cancel button of the Game Center matchmaker, shown until a match is found.
        public static void CancelMatchmaking()
        {
            if (match == null || matched) return;
            Leave();
            IosHost_Console("matchmaking cancelled");
            SendToUnity("cancelled");
        }

        // Out of the match; what the game sent for it is dropped.
        static void Leave()
        {
            for (int len; (len = IosHost_NextMessageLength()) >= 0;) IosHost_TakeMessage(new byte[len]);
            match?.Leave();
            match = null;
            matched = false;
        }

        // UnitySendMessage("UnityIOSBridge", "RecieveMessageFromIos", param); exceptions are logged.
        static void SendToUnity(string param)
        {
            GameObject bridge = GameObject.Find("UnityIOSBridge");
            if (bridge == null) return;
            foreach (Component c in bridge.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                MethodInfo m = mb.GetType().GetMethod("RecieveMessageFromIos", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) continue;
                try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new object[] { param }, null); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }
    }
}
