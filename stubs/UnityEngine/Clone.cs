// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Object.Instantiate. Copies a GameObject hierarchy (name + "(Clone)" on the root, tag, layer,
    /// active flags, local transforms, components in order) and copies script fields the way
    /// Unity's serialization does: public and [SerializeField] fields (not [NonSerialized], not
    /// readonly) of serializable types. References to objects inside the copied hierarchy point at
    /// their counterparts; other engine objects are kept; arrays, List&lt;T&gt; and [Serializable]
    /// classes are copied deeply; other types keep the new component's initial value. The copy is
    /// live: Awake and OnEnable run once it is complete, in hierarchy order.
    /// </summary>
    internal sealed class Cloner
    {
        const int MaxDepth = 7;  // nesting limit for [Serializable] classes, as in Unity

        readonly Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        readonly List<(Component src, Component dst)> pairs = new List<(Component, Component)>();

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> serializableCache = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null) return original.CloneAsset();

            var cloner = new Cloner();
            GameObject root = cloner.CopyObject(src, null);
            foreach (var (s, d) in cloner.pairs) d.CopyFrom(s, cloner);
            root.name = src.name + "(Clone)";
            root.tf.lpos = place ? position : src.tf.position;
            root.tf.lrot = place ? rotation : src.tf.rotation;
            root.building = false;
            Engine.RefreshTree(root);
            return cloner.map[original];
        }

        GameObject CopyObject(GameObject src, GameObject parent)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeFlag = src.activeFlag;
            if (parent == null) g.building = true;
            else
            {
                g.tf.parentTf = parent.tf;
                parent.tf.children.Add(g.tf);
            }
            g.tf.lpos = src.tf.lpos;
            g.tf.lrot = src.tf.lrot;
            g.tf.lscale = src.tf.lscale;
            map[src] = g;
            map[src.tf] = g.tf;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.tf.children) CopyObject(child.go, g);
            return g;
        }

        /// Copies the serialized fields of src into dst (same type), from the most derived class
        /// down to, not including, MonoBehaviour.
        internal void CopyFields(object src, object dst, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), depth));
        }

        object Copy(object v, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case string _: return v;
                case Array a:
                {
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), depth), i);
                    return copy;
                }
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(Copy(e, depth));
                return list;
            }
            if (t.IsPrimitive || t.IsEnum || t.Assembly == typeof(Object).Assembly) return v;  // plain values, engine structs
            if (depth >= MaxDepth) return null;
            object clone = t.IsValueType ? Activator.CreateInstance(t) : New(t);
            CopyFields(v, clone, depth + 1);
            return clone;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            found = list.ToArray();
            fieldCache[type] = found;
            return found;
        }

        // Whether Unity would serialize a field of this declared type.
        static bool IsSerializable(Type t)
        {
            if (serializableCache.TryGetValue(t, out bool ok)) return ok;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = IsElement(t.GetGenericArguments()[0]);
            else if (t.IsValueType && t.Assembly == typeof(Object).Assembly) ok = true;  // Vector3, Color, ...
            else
                ok = t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly
                     && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
            serializableCache[t] = ok;
            return ok;
        }

        static bool IsElement(Type e) =>
            !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(e);
    }
}
