// Stand-in for Unity's audio (no Unity on this machine): there is no sound device; each AudioSource records what it played.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float m_Length;

        AudioClip()
        {
        }

        // Seconds.
        public float length { get { return m_Length; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, m_Length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;
        bool m_Playing;
        float m_PlayStart;

        public AudioClip clip;
        public bool loop;

        // Clip names in the order played.
        public List<string> played = new List<string>();

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        // From Play until Stop or Pause, or until the clip's length has passed when not looping (real time, as audio).
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.realtimeSinceStartup - m_PlayStart < clip.length); }
        }

        public void Play()
        {
            if (clip == null) return;
            played.Add(clip.name);
            m_Playing = true;
            m_PlayStart = Time.realtimeSinceStartup;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        internal override void CopyFrom(Component original)
        {
            base.CopyFrom(original);
            var a = (AudioSource)original;
            clip = a.clip;
            m_Volume = a.m_Volume;
            loop = a.loop;
        }
    }
}
