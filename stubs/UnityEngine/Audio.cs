// Stand-in for the engine (UnityEngine, UnityEngine.Audio): audio sources, clips, the listener and mixers. They hold
// their state; nothing is heard. A playing source counts as playing until its clip's length has passed.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Computed from the samples in the engine; the host sets it when it builds a placeholder clip.
        public float length { get; set; } = 1f;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        float startedAt, pausedAt = -1f;
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        float Elapsed => (pausedAt >= 0f ? pausedAt : Time.unscaledTime) - startedAt;
        float Length => clip ? clip.length / (pitch == 0f ? 1f : System.Math.Abs(pitch)) : 0f;
        public bool isPlaying => playing && pausedAt < 0f && (loop || Elapsed < Length);
        public float time
        {
            get => !playing || Length <= 0f ? 0f : loop ? Elapsed % Length : System.Math.Min(Elapsed, Length);
            set => startedAt = (pausedAt >= 0f ? pausedAt : Time.unscaledTime) - value;
        }
        public void Play() { playing = true; pausedAt = -1f; startedAt = Time.unscaledTime; }
        public void Stop() { playing = false; pausedAt = -1f; }
        public void Pause() { if (playing && pausedAt < 0f) pausedAt = Time.unscaledTime; }
        public void UnPause() { if (pausedAt >= 0f) { startedAt += Time.unscaledTime - pausedAt; pausedAt = -1f; } }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip ? clip.length : 0f);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
