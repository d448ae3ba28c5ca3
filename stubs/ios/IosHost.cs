// Stand-in for the game's native iOS side (not the real plugin): the half that is not plain buffers
// (those are ios/bridge.c, in lib__Internal.so). It hands the settings to the C side and, as the
// native side does through UnitySendMessage, calls UnityIOSBridge.RecieveMessageFromIos.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

namespace UnityStandIn
{
    public static class IosHost
    {
        // Read by the C side; the managed environment (what tests set) is not the process's.
        static readonly string[] Settings = { "IOS_ICLOUD_PATH", "HOME", "XDG_CONFIG_HOME", "XDG_DATA_HOME", "XDG_DATA_DIRS" };

        [DllImport("__Internal")]
        static extern void IosHost_SetSetting(string name, string value);

        [DllImport("__Internal")]
        static extern void IosHost_Reset();

        // Player.Start on iOS: the settings as they are now, no message or matchmaking left over.
        internal static void Reset()
        {
            foreach (string name in Settings) IosHost_SetSetting(name, Environment.GetEnvironmentVariable(name));
            IosHost_Reset();
        }

        // The Cancel button of the Game Center matchmaker.
        public static void CancelMatchmaking()
        {
            SendToUnity("cancelled");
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
