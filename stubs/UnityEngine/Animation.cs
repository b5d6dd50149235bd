// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>An animation clip: a name and a length (curves are not modelled).</summary>
    public class AnimationClip : Object
    {
        /// <summary>Length in seconds (settable here so the host can make placeholder clips).</summary>
        public float length { get; set; }

        /// <summary>The wrap mode new AnimationStates of this clip start with.</summary>
        public WrapMode wrapMode { get; set; }
    }

    /// <summary>Play state of one clip in an Animation.</summary>
    public sealed class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public string name { get; set; }
        public AnimationClip clip { get; }
        /// <summary>True while the state plays.</summary>
        public bool enabled { get; set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float length => clip != null ? clip.length : 0f;

        /// <summary>time / length; for a looping clip it keeps growing past 1, as in Unity.</summary>
        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }
    }

    /// <summary>
    /// Legacy animation player. While a state plays, its time grows by dt * speed each frame;
    /// Once/Default stop at the end (time back to 0), Loop/PingPong keep going, ClampForever holds
    /// at the end.
    /// </summary>
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<string> queued = new List<string>();

        /// <summary>The default clip (Play()); the first clip added unless set.</summary>
        public AnimationClip clip { get; set; }

        public bool isPlaying => states.Exists(s => s.enabled);

        public AnimationState this[string name] => states.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) { Debug.LogError("AddClip: clip is null"); return; }
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
            if (this.clip == null) this.clip = clip;
        }

        public bool Play()
        {
            AnimationState s = clip != null ? states.Find(x => x.clip == clip) : null;
            s ??= states.Count > 0 ? states[0] : null;
            return s != null && Play(s.name);
        }

        /// <summary>Plays the state (from its current time) and stops the others.</summary>
        public bool Play(string animation)
        {
            queued.Clear();
            return PlayState(animation);
        }

        bool PlayState(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states)
                if (other != s && other.enabled) { other.enabled = false; other.time = 0f; }
            s.enabled = true;
            return true;
        }

        /// <summary>Plays after the current states finish; at once when nothing plays.</summary>
        public AnimationState PlayQueued(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) { PlayState(animation); return null; }
            if (isPlaying) queued.Add(animation); else PlayState(animation);
            return s;
        }

        public void CrossFade(string animation) => Play(animation);

        public void Stop()
        {
            queued.Clear();
            foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; }
        }

        public void Stop(string name)
        {
            AnimationState s = this[name];
            if (s != null) { s.enabled = false; s.time = 0f; }
        }

        public bool IsPlaying(string name) => this[name]?.enabled == true;

        /// <summary>Applies the current pose; there is no pose here.</summary>
        public void Sample() { }

        internal override bool Ticks => true;

        internal override void Tick(float dt)
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                float len = s.length;
                WrapMode mode = s.wrapMode == WrapMode.Default ? WrapMode.Once : s.wrapMode;
                if (mode == WrapMode.Once && s.time >= len) { s.enabled = false; s.time = 0f; }
                else if (mode == WrapMode.ClampForever && s.time > len) s.time = len;
            }
            if (queued.Count > 0 && !isPlaying)
            {
                string next = queued[0];
                queued.RemoveAt(0);
                PlayState(next);
            }
        }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            var a = (Animation)src;
            foreach (AnimationState s in a.states) states.Add(new AnimationState(s.clip, s.name));
            clip = a.clip;
        }
    }
}
