// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Snapshot of an Animator state: name, tag, normalizedTime and length.</summary>
    public struct AnimatorStateInfo
    {
        internal string stateName, stateTag;
        internal float normalized, stateLength;

        /// <summary>Time in the state divided by its length; keeps growing past 1.</summary>
        public float normalizedTime => normalized;
        public float length => stateLength;
        public bool IsName(string name) => stateName != null && stateName == name;
        public bool IsTag(string tag) => stateTag != null && stateTag == tag;
    }

    /// <summary>
    /// Parameter store plus a small state table the host sets (AddState/SetDefaultState): a set
    /// trigger that has a table entry moves the animator to that state on its next update (the
    /// trigger is used up) and normalizedTime grows from 0 by dt * speed / length each frame.
    /// Triggers without an entry stay set until ResetTrigger. Transitions are instant, so
    /// GetNextAnimatorStateInfo is always empty. Disabling (or deactivating) resets the animator
    /// to its default state and clears its parameters, as Unity does.
    /// </summary>
    public class Animator : Behaviour
    {
        sealed class State
        {
            public string name, tag;
            public float length;
        }

        readonly Dictionary<string, State> table = new Dictionary<string, State>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<string> triggers = new List<string>();
        State defaultState, current;
        float normalized;

        public float speed { get; set; } = 1f;

        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => triggers.Contains(name) || (values.TryGetValue(name, out object v) && v is bool b && b);
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            current == null ? default : new AnimatorStateInfo
            {
                stateName = current.name, stateTag = current.tag, normalized = normalized, stateLength = current.length
            };

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;

        /// <summary>Not Unity API (host): SetTrigger(trigger) leads to state stateName with that tag and length in seconds.</summary>
        public void AddState(string trigger, string stateName, string tag, float length)
        {
            table[trigger] = new State { name = stateName, tag = tag, length = length };
        }

        /// <summary>Not Unity API (host): the state the animator starts in (and returns to when disabled).</summary>
        public void SetDefaultState(string stateName, string tag, float length)
        {
            bool atDefault = current == null || current == defaultState;
            defaultState = new State { name = stateName, tag = tag, length = length };
            if (atDefault) { current = defaultState; normalized = 0f; }
        }

        internal override bool Ticks => true;

        internal override void Tick(float dt)
        {
            foreach (string t in triggers)
            {
                if (!table.TryGetValue(t, out State s)) continue;
                triggers.Remove(t);
                current = s;
                normalized = 0f;
                return;
            }
            if (current != null && current.length > 0f) normalized += dt * speed / current.length;
        }

        internal override void LiveEnabledChanged(bool on)
        {
            if (on) return;
            values.Clear();
            triggers.Clear();
            current = defaultState;
            normalized = 0f;
        }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            var a = (Animator)src;
            foreach (var kv in a.table) table[kv.Key] = kv.Value;
            foreach (var kv in a.values) values[kv.Key] = kv.Value;
            defaultState = current = a.defaultState;
        }
    }
}
