// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Something attached to a GameObject. Most members forward to the GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.tf;

        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value)
        {
            if (go != null) go.name = value; else base.SetName(value);
        }

        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.tag == tag;

        // Old (Unity 4) shortcuts for GetComponent.
        public Animation animation => go.GetComponent<Animation>();
        public AudioSource audio => go.GetComponent<AudioSource>();
        public Renderer renderer => go.GetComponent<Renderer>();
        public Collider collider => go.GetComponent<Collider>();

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() where T : Component => go.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
        public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() where T : Component => go.GetComponentInParent<T>();

        public void SendMessage(string methodName) => go.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
        public void SendMessageUpwards(string methodName) => go.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => go.SendMessageUpwards(methodName, value);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => go.SendMessageUpwards(methodName, value, options);

        // Instantiate: copy this component's settings from src (built-in components override).
        internal virtual void CopyFrom(Component src, Cloner cloner) { }

        // Built-in components that advance each frame (Animation, Animator).
        internal virtual bool Ticks => false;
        internal virtual void Tick(float dt) { }
    }

    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool liveEnabled;  // OnEnable has run (enabled, on a live active object) and OnDisable not yet

        /// <summary>On a MonoBehaviour of a live active object, a change calls OnEnable / OnDisable.</summary>
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (go != null) Engine.Refresh(this);
            }
        }

        // Built-in behaviours hear about their live enabled state here (MonoBehaviours get messages).
        internal virtual void LiveEnabledChanged(bool on) { }

        internal override void CopyFrom(Component src, Cloner cloner) { enabledFlag = ((Behaviour)src).enabledFlag; }
    }
}
