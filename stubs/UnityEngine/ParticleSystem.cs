// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (the Unity engine is not to be had here): a
// particle system keeps its settings and whether it plays; its time runs with game time while it plays. A system
// that does not loop plays for its duration and its particles' lifetime. No particle is simulated or drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_playing;
        float m_playedAt;
        float m_stoppedTime;

        /// <summary>The settings the system's prefab holds (Unity 4's names).</summary>
        public bool loop = true;
        public float duration = 5f;
        public bool enableEmission = true;
        public int maxParticles = 1000;
        public float startSize = 1f;
        public float startLifetime = 5f;

        float Elapsed { get { return Time.time - m_playedAt; } }

        public bool isPlaying { get { return m_playing && (loop || Elapsed < duration + startLifetime); } }

        public bool isStopped { get { return !isPlaying; } }

        /// <summary>Seconds into the system's cycle (a stopped system keeps the time set on it and plays on from there).</summary>
        public float time
        {
            get
            {
                if (!m_playing) return m_stoppedTime;
                float e = Elapsed;
                if (!loop) return Mathf.Min(e, duration);
                return duration > 0f ? e % duration : 0f;
            }
            set
            {
                if (m_playing) m_playedAt = Time.time - value;
                else m_stoppedTime = value;
            }
        }

        /// <summary>Starts the system (and the systems below it), from the start when it was not playing.</summary>
        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.isPlaying) continue;
                ps.m_playing = true;
                ps.m_playedAt = Time.time - ps.m_stoppedTime;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_playing = false;
                ps.m_stoppedTime = 0f;
            }
        }

        /// <summary>Fast-forwards the system (and the systems below it) by t seconds, from its start when restart, then pauses it there.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                float at = (restart ? 0f : ps.time) + t;
                ps.m_playing = false;
                ps.m_stoppedTime = ps.loop || ps.duration <= 0f ? at : Mathf.Min(at, ps.duration);
            }
        }

        /// <summary>Takes away the particles alive: there are none here, so nothing changes.</summary>
        public void Clear(bool withChildren = true) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }

    /// <summary>Draws a particle system's particles (nothing is drawn here).</summary>
    public class ParticleSystemRenderer : Renderer { }
}
