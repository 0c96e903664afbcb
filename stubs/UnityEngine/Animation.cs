// Stand-in for Unity's legacy animation (Animation, AnimationState, AnimationClip, PlayMode; the Unity engine is
// not to be had here): an Animation keeps its clips by name, each with a state whose time runs with game time
// while it is enabled. A state plays until its time reaches its clip's length; then it holds the last frame (its
// time keeps counting, so code can see the end was passed) and no longer counts as playing. Nothing is moved.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        /// <summary>The clip's length in seconds (EngineHost.NewAnimationClip gives one).</summary>
        public float length { get; internal set; }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public class AnimationState
    {
        bool m_enabled;
        float m_baseTime;
        float m_since;

        AnimationState() { }

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; private set; }
        public float length { get { return clip.length; } }

        /// <summary>Seconds into the clip: it runs on with game time while the state is enabled.</summary>
        public float time
        {
            get { return m_enabled ? m_baseTime + (Time.time - m_since) : m_baseTime; }
            set
            {
                m_baseTime = value;
                m_since = Time.time;
            }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_baseTime = time;
                m_since = Time.time;
                m_enabled = value;
            }
        }

        internal bool playing { get { return m_enabled && time < clip.length; } }
    }

    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        /// <summary>The clip Play() plays.</summary>
        public AnimationClip clip;

        /// <summary>Adds the clip under the name (the host builds an Animation the way its prefab holds it).</summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
        }

        /// <summary>The state of the named clip, null when the animation has no such clip.</summary>
        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying { get { return states.Exists(s => s.playing); } }

        /// <summary>Plays the named clip from its start (the others stop); false when there is no such clip.</summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            AnimationState state = this[animation];
            if (state == null) return false;
            foreach (AnimationState s in states) s.enabled = false;
            state.time = 0f;
            state.enabled = true;
            return true;
        }

        /// <summary>Plays the default clip.</summary>
        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            return Play(clip.name);
        }

        /// <summary>Stops every clip and puts its time back to the start.</summary>
        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        /// <summary>Puts the animated values where the states' times say: nothing is animated here.</summary>
        public void Sample() { }
    }
}
