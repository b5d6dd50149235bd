// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: name, tag, layer, active flag and components (the first is its Transform).
    /// Every GameObject made with `new` is in the live scene unless it lies under a prefab root
    /// (Engine.MakePrefab).
    /// </summary>
    public sealed class GameObject : Object
    {
        string goName;
        internal readonly List<Component> components = new List<Component>();
        internal readonly Transform tf;
        internal bool activeFlag = true;
        internal bool prefabRoot;   // set by Engine.MakePrefab
        internal bool building;     // set on the root of a copy while Instantiate builds it
        internal bool dying;        // set while Destroy runs its callbacks

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            goName = name;
            tf = new Transform();
            tf.go = this;
            components.Add(tf);
            Engine.objects.Add(this);
        }

        internal override string GetName() => goName;
        internal override void SetName(string value) { goName = value; }

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => tf;
        public GameObject gameObject => this;

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tf; t != null; t = t.parentTf)
                    if (!t.go.activeFlag) return false;
                return true;
            }
        }

        /// <summary>Old name: gets activeInHierarchy, sets like SetActive.</summary>
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        // Not destroyed, not under a prefab root or a copy being built.
        internal bool IsLive
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = tf; t != null; t = t.parentTf)
                    if (t.go.prefabRoot || t.go.building) return false;
                return true;
            }
        }

        internal bool InPrefab
        {
            get
            {
                for (Transform t = tf; t != null; t = t.parentTf)
                    if (t.go.prefabRoot) return true;
                return false;
            }
        }

        // Live and active in hierarchy: the objects that get life-cycle calls, physics and Find.
        internal bool LiveActive
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = tf; t != null; t = t.parentTf)
                {
                    GameObject g = t.go;
                    if (!g.activeFlag || g.prefabRoot || g.building) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            activeFlag = value;
            Engine.RefreshTree(this);
        }

        /// <summary>Old API: sets the active flag of this object and every descendant.</summary>
        public void SetActiveRecursively(bool state)
        {
            if (destroyed) return;
            foreach (GameObject g in Subtree()) g.activeFlag = state;
            Engine.RefreshTree(this);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; [RequireComponent] types are added first when missing. Awake/OnEnable run at once on a live active object.</summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add component of type " + componentType + " to " + goName);
                return null;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type req = rc.m_Type0;
                if (req != null && !req.IsAbstract && req != componentType && GetComponent(req) == null) AddComponent(req);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            Engine.Refresh(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T[] GetComponents<T>() where T : Component
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        /// <summary>First T on this object or a descendant (depth first), active objects only.</summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            var list = new List<T>();
            CollectInChildren(tf, false, list, true);
            return list.Count > 0 ? list[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            CollectInChildren(tf, includeInactive, list, false);
            return list.ToArray();
        }

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = tf; t != null; t = t.parentTf)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        static bool CollectInChildren<T>(Transform t, bool includeInactive, List<T> into, bool firstOnly) where T : Component
        {
            if (!includeInactive && !t.go.activeInHierarchy) return false;
            foreach (Component c in t.go.components)
                if (c is T x) { into.Add(x); if (firstOnly) return true; }
            foreach (Transform child in t.children)
                if (CollectInChildren(child, includeInactive, into, firstOnly)) return true;
            return false;
        }

        // This object and its descendants, depth first (pre-order).
        internal List<GameObject> Subtree()
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.go);
                foreach (Transform c in t.children) Walk(c);
            }
            Walk(tf);
            return list;
        }

        public void SendMessage(string methodName) =>
            Engine.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, object value) =>
            Engine.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver, false);
        public void SendMessage(string methodName, SendMessageOptions options) =>
            Engine.SendMessage(this, methodName, null, options, false);
        public void SendMessage(string methodName, object value, SendMessageOptions options) =>
            Engine.SendMessage(this, methodName, value, options, false);

        public void SendMessageUpwards(string methodName) =>
            Engine.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver, true);
        public void SendMessageUpwards(string methodName, object value) =>
            Engine.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver, true);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) =>
            Engine.SendMessage(this, methodName, null, options, true);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) =>
            Engine.SendMessage(this, methodName, value, options, true);

        /// <summary>An active live object by name; "a/b" matches b whose parent is a ("/a/b": a is a root).</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject g in Engine.objects)
            {
                if (g.goName != parts[parts.Length - 1] || !g.LiveActive) continue;
                Transform t = g.tf.parentTf;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    if (t == null || t.go.goName != parts[i]) ok = false;
                    else t = t.parentTf;
                }
                if (ok && (!rooted || t == null)) return g;
            }
            return null;
        }

        /// <summary>First active live object with that tag.</summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject g in Engine.objects)
                if (g.tag == tag && g.LiveActive) return g;
            return null;
        }
    }
}
