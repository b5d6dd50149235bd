// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    /// <summary>
    /// Position, rotation and scale in a hierarchy. The world pose is parent world * (T R S) of the
    /// local values; children keep insertion order; foreach walks the direct children.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lpos;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localScale { get => lscale; set => lscale = value; }

        public Vector3 position
        {
            get => parentTf == null ? lpos : parentTf.TransformPoint(lpos);
            set => lpos = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTf == null ? lrot : parentTf.rotation * lrot;
            set => lrot = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }

        /// <summary>World scale as the product of the local scales up the hierarchy.</summary>
        public Vector3 lossyScale => parentTf == null ? lscale : Vector3.Scale(parentTf.lossyScale, lscale);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward
        {
            get => rotation * Vector3.forward;
            set => rotation = Quaternion.LookRotation(value);
        }

        /// <summary>Setting the parent keeps the world pose, like SetParent(p, true).</summary>
        public Transform parent { get => parentTf; set => SetParent(value, true); }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentTf)) return;
            if (parent != null && parent.IsChildOf(this))
            {
                Debug.LogError("Cannot make " + name + " a child of its own descendant " + parent.name);
                return;
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentTf?.children.Remove(this);
            parentTf = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                // The world scale here is the plain product of the local scales and ignores
                // rotation, which Unity's lossyScale takes into account. With a rotated,
                // non-uniformly scaled parent, the kept local scale can therefore differ from
                // Unity's.
                lscale = parent == null ? ws : Div(ws, parent.lossyScale);
            }
            Engine.RefreshTree(go);
        }

        static Vector3 Div(Vector3 a, Vector3 b) =>
            new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTf != null) t = t.parentTf;
                return t;
            }
        }

        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
        /// throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        /// <summary>Direct child by name (inactive ones too); "a/b" walks down the path.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        /// <summary>Old name of Find.</summary>
        public Transform FindChild(string name) => Find(name);

        /// <summary>True when this is parent or lies under it.</summary>
        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTf)
                if (ReferenceEquals(t, parent)) return true;
            return false;
        }

        public void DetachChildren()
        {
            foreach (Transform c in children.ToArray()) c.SetParent(null, true);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = lpos + lrot * Vector3.Scale(lscale, p);
            return parentTf == null ? local : parentTf.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentTf == null ? p : parentTf.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lrot) * (inParent - lpos), lscale);
        }

        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => Translate(translation, Space.Self);

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) lrot = lrot * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }

        /// <summary>Walks the direct children by index, as Unity does (a child removed meanwhile shifts the rest).</summary>
        public IEnumerator GetEnumerator() => new ChildEnumerator(this);

        sealed class ChildEnumerator : IEnumerator
        {
            readonly Transform outer;
            int index = -1;
            public ChildEnumerator(Transform outer) { this.outer = outer; }
            public object Current => outer.children[index];
            public bool MoveNext() => ++index < outer.children.Count;
            public void Reset() { index = -1; }
        }
    }
}
