// Stand-in for Unity's engine: MonoBehaviour, coroutines and yield instructions (not the real engine).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enableSent;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        // Starts the instance method of that name (no parameters, returning IEnumerator).
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = null;
            for (System.Type t = GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        // Stops only coroutines started with StartCoroutine(string) under that name, as Unity does.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in routines.ToArray())
                if (c.methodName == methodName) Engine.Stop(c);
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) Engine.Stop(routine); }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines.ToArray()) Engine.Stop(c);
        }

        internal override Component CloneFor(GameObject go)
        {
            var c = (MonoBehaviour)base.CloneFor(go);
            c.awoken = c.started = c.enableSent = false;
            c.routines = new List<Coroutine>();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool finished;
        internal int lastStepFrame;
        internal double resumeTime = -1;      // WaitForSeconds: game time to resume at
        internal Coroutine waitingFor;        // nested coroutine this one waits for
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The network is not rebuilt: a download is done at once and gives a blank image.
    public class WWW
    {
        Texture2D textureValue;
        public WWW(string url) { }
        public Texture2D texture { get { return textureValue ?? (textureValue = new Texture2D(8, 8)); } }
    }
}
