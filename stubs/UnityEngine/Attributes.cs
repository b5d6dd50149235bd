// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Hides a field from the inspector; it is still copied by Instantiate when public.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>Makes a non-public field serialized, so Instantiate copies it.</summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Editor menu entry; has no effect here.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    /// <summary>AddComponent adds the required component type first when it is missing.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    /// <summary>Editor-only flag; has no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ExecuteInEditMode : Attribute { }
}
