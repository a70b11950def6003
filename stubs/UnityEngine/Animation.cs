// Stand-in for the Unity engine's animation: the Animator keeps its parameters, and the host may
// bind an AnimationClip to a parameter so that setting it plays the clip, sending each of its
// AnimationEvents to the object by name at its time; the legacy Animation plays its clips by speed
// from their time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = string.Empty;
    }

    public sealed class AnimationClip : Object
    {
        private float m_length;
        private List<AnimationEvent> m_events = new List<AnimationEvent>();

        public AnimationClip(string name, float length)
        {
            this.name = name;
            m_length = length;
        }

        public float length
        {
            get { return m_length; }
        }

        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
        }

        public void AddEvent(AnimationEvent animationEvent)
        {
            m_events.Add(animationEvent);
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public sealed class Animator : Behaviour
    {
        private Dictionary<string, object> m_parameters = new Dictionary<string, object>();
        private Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
        private string m_state = string.Empty;

        /// <summary>Host: setting this trigger or bool (to true) plays clip.</summary>
        public void BindClip(string parameterName, AnimationClip clip)
        {
            m_clips[parameterName] = clip;
        }

        /// <summary>The name of the last clip played, or of the last trigger set.</summary>
        public string currentState
        {
            get { return m_state; }
        }

        public void SetTrigger(string name)
        {
            m_state = name;
            PlayBound(name);
        }

        public void SetBool(string name, bool value)
        {
            bool changed = GetBool(name) != value;
            m_parameters[name] = value;
            if (changed && value)
            {
                PlayBound(name);
            }
        }

        public bool GetBool(string name)
        {
            object value;
            return m_parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        public void SetFloat(string name, float value)
        {
            m_parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return m_parameters.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo();
        }

        private void PlayBound(string parameterName)
        {
            AnimationClip clip;
            if (!m_clips.TryGetValue(parameterName, out clip))
            {
                return;
            }
            m_state = clip.name;
            foreach (AnimationEvent animationEvent in clip.events)
            {
                string functionName = animationEvent.functionName;
                World.AddTimer(this, animationEvent.time, delegate
                {
                    if (gameObject.activeInHierarchy)
                    {
                        gameObject.SendMessage(functionName);
                    }
                });
            }
        }
    }

    public sealed class AnimationState
    {
        public AnimationClip clip;
        public float speed = 1f;

        /// <summary>The clip time that Play starts from; a clip plays once, after which it is back at 0.</summary>
        public float time;

        public float length
        {
            get { return clip == null ? 0f : clip.length; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> m_states = new List<AnimationState>();
        private AnimationState m_playing;
        private float m_playStart;
        private float m_playFrom;

        public AnimationClip clip
        {
            get { return m_states.Count > 0 ? m_states[0].clip : null; }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState state = new AnimationState();
            state.clip = clip;
            m_states.Add(state);
        }

        public bool Play()
        {
            if (m_states.Count == 0)
            {
                return false;
            }
            m_playing = m_states[0];
            m_playStart = Time.time;
            m_playFrom = m_playing.time;
            m_playing.time = 0f;
            return true;
        }

        public bool isPlaying
        {
            get
            {
                if (m_playing == null || m_playing.speed == 0f)
                {
                    return false;
                }
                // Forwards the clip runs to its end, backwards to 0.
                float left = m_playing.speed > 0f ? m_playing.length - m_playFrom : m_playFrom;
                return Time.time - m_playStart < left / Mathf.Abs(m_playing.speed);
            }
        }

        /// <summary>The speed of the last clip played: 1 forwards (a door opening), -1 backwards.</summary>
        public float playedSpeed
        {
            get { return m_playing == null ? 0f : m_playing.speed; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_states.GetEnumerator();
        }
    }
}
