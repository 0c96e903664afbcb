// Stand-in for UnityEngine.AudioSource (the Unity engine is not to be had here): it keeps its clip and settings and
// whether it plays; nothing is heard. A clip plays for its length (stretched by the pitch) in real time, or until
// stopped; a looping one plays until stopped.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool m_playing;
        float m_playedAt;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float panStereo;
        public float spatialBlend;
        public float minDistance = 1f;
        public float maxDistance = 500f;

        public bool isPlaying
        {
            get
            {
                if (!m_playing || clip == null) return false;
                if (loop) return true;
                float p = Mathf.Abs(pitch);
                return p > 0f && (Time.realtimeSinceStartup - m_playedAt) * p < clip.length;
            }
        }

        /// <summary>Plays the clip from its start.</summary>
        public void Play()
        {
            m_playing = true;
            m_playedAt = Time.realtimeSinceStartup;
        }

        public void Stop() { m_playing = false; }
    }
}
