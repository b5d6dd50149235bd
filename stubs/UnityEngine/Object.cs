// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. As in Unity, a destroyed object compares equal to null
    /// (== / != / implicit bool), although the C# reference stays valid.
    /// </summary>
    public class Object
    {
        static int lastId;
        internal int instanceId = ++lastId;
        internal bool destroyed;
        string objectName = "";

        /// <summary>The object's name; a component's name is its GameObject's name.</summary>
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) { objectName = value; }

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>Copies a GameObject (or a component's GameObject) with its children; see Cloner.</summary>
        public static Object Instantiate(Object original) => Cloner.Instantiate(original, false, default, default);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, true, position, rotation);

        /// <summary>Destroys at the end of the current frame.</summary>
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);

        /// <summary>Destroys at the end of the frame once t seconds of Time.time have passed.</summary>
        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj, false);

        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>First object of that type on an active live GameObject, in creation order.</summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject g in Engine.objects)
            {
                if (!g.LiveActive) continue;
                if (type.IsInstanceOfType(g)) return g;
                foreach (Component c in g.components)
                    if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        // Instantiate of an asset (material, clip...): a shallow copy.
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = ++lastId;
            copy.objectName = objectName + "(Clone)";
            return copy;
        }
    }
}
