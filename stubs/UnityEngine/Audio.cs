// Stand-in for the Unity engine, which can't run here: sounds are not heard, a clip that plays
// prints one line naming it and plays for its length; a mixer remembers its snapshot.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = lengthSamples / (float)frequency;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        [NonSerialized] private float playedTime = -1;

        public AudioClip clip;

        public bool isPlaying { get { return clip != null && playedTime >= 0 && playedTime < clip.length; } }

        public void Play()
        {
            if (clip != null)
            {
                Console.WriteLine("sound: " + clip.name);
                playedTime = 0;
            }
        }

        public void Stop()
        {
            playedTime = -1;
        }

        internal override void EngineUpdate(float deltaTime, float unscaledDeltaTime)
        {
            if (playedTime >= 0)
            {
                playedTime += unscaledDeltaTime;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Not in the game's calls: the mixer that the host gives its snapshots, which remembers the
    /// snapshot last transitioned to.
    /// </summary>
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot snapshot { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; private set; }

        /// <summary>
        /// Not part of Unity's API: a snapshot of that name in the mixer.
        /// </summary>
        public AudioMixerSnapshot(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.snapshot = this;
        }
    }
}
