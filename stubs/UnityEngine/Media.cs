// Stand-in for the Unity engine's legacy Animation, audio and particles: plain holders of their
// state, whose timed parts (a clip playing, a sound playing) move on with the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    [Serializable]
    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode = WrapMode.Once;

        public AnimationClip() { }
        public AnimationClip(string name, float length, WrapMode wrapMode = WrapMode.Once) { this.name = name; this.length = length; this.wrapMode = wrapMode; }
    }

    public class AnimationState
    {
        internal AnimationClip m_Clip;
        internal bool m_Playing;

        public string name { get { return m_Clip.name; } }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get { return m_Clip.length; } }
        public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
        public WrapMode wrapMode { get { return m_Clip.wrapMode; } set { m_Clip.wrapMode = value; } }
    }

    /// <summary>
    /// Named clips with a length. Play starts a clip from the time it is at (a clip that ended was
    /// rewound), and its time advances each frame until its end, or loops.
    /// </summary>
    public class Animation : Behaviour, ITimed, IEnumerable
    {
        public List<AnimationClip> m_Clips = new List<AnimationClip>();
        public AnimationClip clip;
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly Queue<string> m_Queue = new Queue<string>();

        public AnimationState this[string name] { get { return State(name); } }

        AnimationState State(string name)
        {
            AnimationState state;
            if (!m_States.TryGetValue(name, out state))
            {
                AnimationClip c = m_Clips.FirstOrDefault(x => x.name == name) ?? (clip != null && clip.name == name ? clip : null);
                if (c == null) return null;
                state = new AnimationState { m_Clip = c };
                m_States[name] = state;
            }
            return state;
        }

        public void AddClip(AnimationClip newClip, string newName) { newClip.name = newName; m_Clips.Add(newClip); }

        public bool isPlaying { get { return m_States.Values.Any(s => s.m_Playing); } }
        public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.m_Playing; }

        public bool Play() { return clip != null && Play(clip.name); }

        /// <summary>
        /// The mode argument is ignored, and every other state stops, not only those on the same
        /// layer as in Unity.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = State(animation);
            if (state == null) return false;
            foreach (AnimationState other in m_States.Values) other.m_Playing = false;
            m_Queue.Clear();
            state.m_Playing = true;
            return true;
        }

        public void PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
            else m_Queue.Enqueue(animation);
        }

        /// <summary>
        /// The clip starts at once and fadeLength is ignored; Unity blends from the old clip to the
        /// new one over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

        public IEnumerator GetEnumerator() { return m_Clips.Select(c => State(c.name)).ToList().GetEnumerator(); }

        void ITimed.Advance(float deltaTime)
        {
            if (!enabled) return;
            foreach (AnimationState state in m_States.Values.Where(s => s.m_Playing).ToList())
            {
                state.time += deltaTime * state.speed;
                bool ended = state.speed >= 0f ? state.time >= state.length : state.time <= 0f;
                if (!ended) continue;
                if (state.wrapMode == WrapMode.Loop) { state.time = Mathf.Repeat(state.time, Math.Max(state.length, 1e-5f)); continue; }
                state.time = Mathf.Clamp(state.time, 0f, state.length);
                if (state.wrapMode == WrapMode.ClampForever) continue;
                state.m_Playing = false;
                state.time = 0f;
                if (m_Queue.Count > 0) Play(m_Queue.Dequeue());
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays a clip for its length; nothing is heard.</summary>
    public class AudioSource : Behaviour, ITimed
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        bool m_Paused;

        public void Play() { time = 0f; isPlaying = clip != null; m_Paused = false; }
        public void Stop() { isPlaying = false; m_Paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { isPlaying = true; m_Paused = false; } }

        void ITimed.Advance(float deltaTime)
        {
            if (!isPlaying || !enabled) return;
            time += deltaTime;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else isPlaying = false;
        }
    }

    /// <summary>Keeps its emission state and counts the particles it was asked for.</summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Clear() { particleCount = 0; }
        /// <summary>
        /// Nothing is simulated: the count only grows until Clear. In Unity emitted particles die
        /// after their lifetime and the count falls.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
    }
}
