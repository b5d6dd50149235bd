// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A sound asset (no data). `new AudioClip()` is for the host; Unity has no public constructor.</summary>
    public class AudioClip : Object { }

    /// <summary>Plays nothing; records what it was asked to play in playedClips.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        /// <summary>Not Unity API: every clip passed to Play/PlayOneShot, in order (for tests).</summary>
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            playedClips.Add(clip);
        }

        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) playedClips.Add(clip);
        }

        internal override void LiveEnabledChanged(bool on) { if (!on) isPlaying = false; }

        internal override void CopyFrom(Component src, Cloner cloner)
        {
            base.CopyFrom(src, cloner);
            var a = (AudioSource)src;
            clip = a.clip;
            volume = a.volume;
            loop = a.loop;
            mute = a.mute;
        }
    }
}
