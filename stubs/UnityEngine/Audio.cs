// Stand-in for the Unity engine's audio and animation (AudioClip, AudioSource, AudioMixer,
// AudioMixerGroup, Animator, Animation): no sound is made; sources keep what they play, for how
// long, at what volume and pitch, and animators keep what they were told, readable by tests.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_length;

        public float length { get { return m_length; } }

        /// <summary>Host side: a clip of the given samples at the given frequency.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public float time;

        bool m_playing;
        List<KeyValuePair<AudioClip, float>> m_oneShots = new List<KeyValuePair<AudioClip, float>>();

        /// <summary>Every clip started on this source, with the volume it had, in order.</summary>
        public List<KeyValuePair<AudioClip, float>> Played = new List<KeyValuePair<AudioClip, float>>();

        public bool isPlaying { get { return m_playing || m_oneShots.Count > 0; } }

        public void Play()
        {
            if (clip == null) return;
            m_playing = true;
            time = 0;
            Played.Add(new KeyValuePair<AudioClip, float>(clip, volume));
        }

        public void Stop() { m_playing = false; time = 0; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip == null) return;
            m_oneShots.Add(new KeyValuePair<AudioClip, float>(clip, 0));
            Played.Add(new KeyValuePair<AudioClip, float>(clip, volume * volumeScale));
        }

        internal override void OnAdded()
        {
            if (playOnAwake && enabled && !m_playing) Play();
        }

        internal void Advance(float deltaTime)
        {
            if (!enabled) return;
            float step = deltaTime * Mathf.Abs(pitch);
            for (int i = m_oneShots.Count - 1; i >= 0; i--)
            {
                var shot = m_oneShots[i];
                if (shot.Value + step >= shot.Key.length) m_oneShots.RemoveAt(i);
                else m_oneShots[i] = new KeyValuePair<AudioClip, float>(shot.Key, shot.Value + step);
            }
            if (!m_playing) return;
            time += step;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0) time %= clip.length;
                else Stop();
            }
        }

        /// <summary>Plays the clip from a new "One shot audio" object that lives for the clip's
        /// length.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length);
        }

        internal override void OnCloned()
        {
            m_oneShots = new List<KeyValuePair<AudioClip, float>>();
            Played = new List<KeyValuePair<AudioClip, float>>();
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        /// <summary>What it was told, in order: "trigger:name" or "play:state".</summary>
        public List<string> Calls = new List<string>();

        public float speed = 1;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                // Unlike Unity, this stub remembers each hashed name, so the int overloads of
                // SetTrigger and Play can log the name; a hash it never saw is logged as its
                // decimal number.
                s_names[h] = name;
                return h;
            }
        }

        static string Name(int hash) { string n; return s_names.TryGetValue(hash, out n) ? n : hash.ToString(); }

        /// <summary>
        /// These calls only add to Calls, unlike Unity's Animator, which changes its state; speed
        /// is never read.
        /// </summary>
        public void SetTrigger(string name) { Calls.Add("trigger:" + name); }
        public void SetTrigger(int id) { SetTrigger(Name(id)); }
        public void Play(string stateName) { Calls.Add("play:" + stateName); }
        public void Play(int stateNameHash) { Play(Name(stateNameHash)); }

        internal override void OnCloned() { Calls = new List<string>(); }
    }

    public class Animation : Behaviour
    {
        /// <summary>The clips played, in order ("" for the default clip).</summary>
        public List<string> Played = new List<string>();

        /// <summary>
        /// Once any clip has been played this stays true, unlike Unity, where isPlaying turns false
        /// when the clip ends; Play here always returns true.
        /// </summary>
        public bool isPlaying { get { return Played.Count > 0; } }

        public bool Play() { Played.Add(""); return true; }
        public bool Play(string animation) { Played.Add(animation); return true; }

        internal override void OnCloned() { Played = new List<string>(); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();

        /// <summary>
        /// Any name is accepted and gives true, unlike Unity, which gives false for a parameter the
        /// mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { m_values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_values.TryGetValue(name, out value); }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
