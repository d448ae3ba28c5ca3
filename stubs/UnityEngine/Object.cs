// Stand-in for Unity's engine: UnityEngine.Object (null once destroyed, Destroy, Instantiate) (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityStandIn;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;      // gone: compares equal to null
        internal bool destroyQueued;  // Destroy called, takes effect at the end of the frame

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.destroyed = false;
            copy.destroyQueued = false;
            return copy;
        }

        public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.QueueDestroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component c) go = c.gameObject;
            if (!IsNull(go)) go.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, new Vector3(), Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (go is T g) return g;
                foreach (Component c in go.components)
                    if (!c.destroyed && c is T t) return t;
            }
            return null;
        }
    }

    // Instantiate: copies a hierarchy with its components, and points references inside it at the copies.
    internal static class Cloner
    {
        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (ReferenceEquals(srcGo, null) && original is Component comp) srcGo = comp.gameObject;
            if (ReferenceEquals(srcGo, null))
            {
                Object asset = original.ShallowCopy();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            GameObject root = CopyTree(srcGo, null, map, created);
            root.name = srcGo.name + "(Clone)";
            root.transform.localPosition = placed ? position : srcGo.transform.position;
            root.transform.rotation = placed ? rotation : srcGo.transform.rotation;
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) { c.AfterClone(map); Remap(c, map); }
            Engine.Activated(created);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(src.name);
            created.Add(go);
            go.activeSelfValue = src.activeSelf;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.rotation = src.transform.rotation;
            if (parent != null) go.transform.Attach(parent);
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component copy = c.CloneFor(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.gameObject.destroyed) CopyTree(child.gameObject, go.transform, map, created);
            return go;
        }

        // Fields of the game's own component classes: references into the copied hierarchy go to the copies;
        // arrays and lists are copied per instance (as Unity's serialisation does).
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o)
                    {
                        if (map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    }
                    else if (v is Array arr)
                    {
                        Array copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object n)) copy.SetValue(n, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list)
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object n) ? n : e);
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        // A listener bound to an object inside the copied hierarchy is rebound to its copy.
        internal static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            if (d != null && d.Target is Object o && map != null && map.TryGetValue(o, out Object n))
                return Delegate.CreateDelegate(d.GetType(), n, d.Method);
            return d;
        }
    }
}
