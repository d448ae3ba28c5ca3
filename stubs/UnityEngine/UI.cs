// Stand-in for Unity's UI, events and scene manager: UnityEngine.UI, UnityEngine.Events, UnityEngine.SceneManagement (not the real engine).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityStandIn;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // The copy keeps the scene-wired (persistent) listeners, rebound to the copied objects.
        internal override void AfterClone(Dictionary<Object, Object> map)
        {
            var e = new ButtonClickedEvent();
            foreach (UnityAction a in onClick.persistent) e.persistent.Add((UnityAction)Cloner.Rebind(a, map));
            onClick = e;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal readonly List<UnityAction> persistent = new List<UnityAction>();
        internal readonly List<UnityAction> runtime = new List<UnityAction>();

        // Removes the listeners added in code; the scene's (persistent) ones stay.
        public void RemoveAllListeners() { runtime.Clear(); }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }

        // Stand-in for a listener wired in the scene (a Unity persistent call).
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }

        // Persistent listeners first, then the runtime ones; an exception stops the call and propagates.
        public void Invoke()
        {
            var calls = new List<UnityAction>(persistent);
            calls.AddRange(runtime);
            foreach (UnityAction a in calls)
                if (a != null) a();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Player.SceneName }; }

        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
