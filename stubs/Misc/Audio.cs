// Stand-in for Unity's audio (AudioClip, AudioSource) and UnityEngine.Audio (AudioMixer, AudioMixerGroup,
// AudioMixerSnapshot): no sound is output; what was played and transitioned to is kept in readable state.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    // One sound a source was asked to play.
    public struct PlayedSound
    {
        public AudioSource source;
        public AudioClip clip;
        public float volume;
    }

    public class AudioSource : Behaviour
    {
        // Every sound any source played, in order (cleared by Engine.Reset).
        public static readonly List<PlayedSound> log = new List<PlayedSound>();

        public AudioClip clip;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool playOnAwake = true;
        public float spatialBlend, dopplerLevel = 1f, spread, maxDistance = 500f;
        float vol = 1f;

        static AudioSource() => Engine.ResetStatics += log.Clear;

        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            Record(clip, volume);
            isPlaying = clip != null;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Record(clip, volume * volumeScale);
            isPlaying |= clip != null;
        }

        public void Stop() => isPlaying = false;

        void Record(AudioClip c, float v)
        {
            if (c != null) log.Add(new PlayedSound { source = this, clip = c, volume = v });
        }

        // As in Unity, an enabled source with playOnAwake plays its clip, and stops when disabled.
        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        // The snapshot last transitioned to (cleared by Engine.Reset).
        public static AudioMixerSnapshot last;

        static AudioMixerSnapshot() => Engine.ResetStatics += () => last = null;

        public void TransitionTo(float timeToReach) => last = this;
    }
}
