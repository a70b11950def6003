// Stand-in for the Unity engine's audio: AudioClip, AudioSource and the AudioMixer with its exposed
// parameters. Nothing is heard: a source keeps what it plays and for how long, and each clip that
// starts is reported to the host (Engine.soundStarted).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Times each sound on the unscaled clock. Play records a start time, and isPlaying compares it
    /// with the clip's length unless the source loops. PlayOneShot adds an end time that isPlaying
    /// drops once it has passed, and UnPause shifts the start and each one-shot end by the time
    /// spent paused. A mixer accepts only the parameter names the host gave it, and each starts at
    /// 0.
    /// </summary>
    public sealed class AudioClip : Object
    {
        private int m_samples;
        private int m_frequency;

        /// <summary>
        /// Channels and stream are ignored and no sample data is kept, unlike Unity's clip, which
        /// SetData can fill.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_samples = lengthSamples;
            clip.m_frequency = frequency;
            return clip;
        }

        public float length
        {
            get { return m_frequency == 0 ? 0f : m_samples / (float)m_frequency; }
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_clip;
        private float m_volume = 1f;
        private bool m_loop;
        private bool m_playing;
        private bool m_paused;
        private float m_startTime;
        private float m_pauseTime;
        private List<float> m_oneShotEnds = new List<float>();
        private Audio.AudioMixerGroup m_outputAudioMixerGroup;

        public AudioClip clip
        {
            get { return m_clip; }
            set { m_clip = value; }
        }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_loop; }
            set { m_loop = value; }
        }

        public Audio.AudioMixerGroup outputAudioMixerGroup
        {
            get { return m_outputAudioMixerGroup; }
            set { m_outputAudioMixerGroup = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (m_paused)
                {
                    return false;
                }
                float now = Time.unscaledTime;
                if (m_playing && m_clip != null && (m_loop || now - m_startTime < m_clip.length))
                {
                    return true;
                }
                m_oneShotEnds.RemoveAll(end => end <= now);
                return m_oneShotEnds.Count > 0;
            }
        }

        public void Play()
        {
            m_playing = true;
            m_paused = false;
            m_startTime = Time.unscaledTime;
            if (m_clip != null)
            {
                Engine.OnSoundStarted(this, m_clip);
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            m_oneShotEnds.Add(Time.unscaledTime + clip.length);
            Engine.OnSoundStarted(this, clip);
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_oneShotEnds.Clear();
        }

        public void Pause()
        {
            if (!m_paused)
            {
                m_paused = true;
                m_pauseTime = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (m_paused)
            {
                float pausedFor = Time.unscaledTime - m_pauseTime;
                m_startTime += pausedFor;
                for (int i = 0; i < m_oneShotEnds.Count; i++)
                {
                    m_oneShotEnds[i] += pausedFor;
                }
                m_paused = false;
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer with the parameters its asset exposes; the host makes it with their names.</summary>
    public sealed class AudioMixer : Object
    {
        private readonly Dictionary<string, float> m_exposed = new Dictionary<string, float>();

        public AudioMixer(string name, params string[] exposedParameters)
        {
            this.name = name;
            foreach (string parameter in exposedParameters)
            {
                m_exposed[parameter] = 0f;
            }
        }

        public bool GetFloat(string name, out float value)
        {
            return m_exposed.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            if (!m_exposed.ContainsKey(name))
            {
                return false;
            }
            m_exposed[name] = value;
            return true;
        }

        /// <summary>The exposed parameters' names, in the order they were given.</summary>
        public IEnumerable<string> exposedParameters
        {
            get { return m_exposed.Keys; }
        }
    }

    public sealed class AudioMixerGroup : Object
    {
        private readonly AudioMixer m_audioMixer;

        public AudioMixerGroup(AudioMixer mixer, string name)
        {
            m_audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer
        {
            get { return m_audioMixer; }
        }
    }
}
