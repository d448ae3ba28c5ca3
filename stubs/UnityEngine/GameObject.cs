// Stand-in for Unity's engine: GameObject, Component, Behaviour and Transform (not the real engine).
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal bool pending;  // built by the scene builder, Awake not run yet
        internal bool live;     // active in hierarchy as far as messages went (OnEnable/OnDisable sent)
        readonly Transform transformValue;

        public GameObject(string name)
        {
            this.name = name;
            transformValue = new Transform();
            transformValue.owner = this;
            components.Add(transformValue);
            pending = Engine.building;
            live = !Engine.building;
            Engine.objects.Add(this);
        }

        public Transform transform { get { return transformValue; } }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when a tag not defined
        /// in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue) return false;
                Transform p = transformValue.parentValue;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.owner = this;
            components.Add(c);
            if (c is MonoBehaviour mb && live && !pending) Engine.Activate(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        // The object itself is always searched; children only while active (unless includeInactive).
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transformValue.children.ToArray())
            {
                GameObject g = child.gameObject;
                if (g.destroyed || (!includeInactive && !g.activeSelf)) continue;
                found = g.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        // The object first, then depth-first pre-order.
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> result)
        {
            if (g.destroyed || (!includeInactive && !g.activeSelf)) return;
            foreach (Component c in g.components)
                if (!c.destroyed && c is T t) result.Add(t);
            foreach (Transform child in g.transformValue.children.ToArray())
                Collect(child.gameObject, includeInactive, result);
        }

        /// <summary>
        /// The name is matched whole, while Unity's GameObject.Find also treats a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (!g.destroyed && g.name == name && g.activeInHierarchy) return g;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in Engine.objects)
                if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        // Instantiate: a shallow copy of this component for the copied object.
        internal virtual Component CloneFor(GameObject go)
        {
            Component c = (Component)ShallowCopy();
            c.owner = go;
            return c;
        }

        // Instantiate: called once the whole hierarchy is copied (map: original -> copy).
        internal virtual void AfterClone(Dictionary<Object, Object> map) { }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // World position is only the parent's position plus localPosition; unlike Unity, the
            // parent's rotation and scale are not applied, in either the getter or the setter.
            get { return parentValue == null ? localPosition : parentValue.position + localPosition; }
            set { localPosition = parentValue == null ? value : value - parentValue.position; }
        }

        public Transform parent
        {
            get { return parentValue; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            // Unity throws a UnityException with this message, not an IndexOutOfRangeException.
            if (index < 0 || index >= children.Count) throw new IndexOutOfRangeException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (IsNull(parent)) parent = null;
            for (Transform p = parent; p != null; p = p.parentValue)
                if (ReferenceEquals(p, this)) return; // cannot be its own ancestor
            Vector3 world = position;
            Attach(parent);
            if (worldPositionStays) position = world;
            Engine.Refresh(gameObject);
        }

        internal void Attach(Transform parent)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = parent;
            if (parent != null) parent.children.Add(this);
        }
    }
}
