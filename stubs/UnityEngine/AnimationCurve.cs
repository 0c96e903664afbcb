// Stand-in for UnityEngine.AnimationCurve and Keyframe (the Unity engine is not to be had here): a curve of keys
// evaluated by cubic Hermite interpolation between neighbouring keys, held at the end values outside them.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        Keyframe[] m_keys;

        public AnimationCurve() { m_keys = new Keyframe[0]; }

        public AnimationCurve(params Keyframe[] keys)
        {
            m_keys = (Keyframe[])keys.Clone();
            System.Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>The curve's value at the given time.</summary>
        public float Evaluate(float time)
        {
            if (m_keys.Length == 0) return 0f;
            if (time <= m_keys[0].time) return m_keys[0].value;
            int last = m_keys.Length - 1;
            if (time >= m_keys[last].time) return m_keys[last].value;
            int i = 0;
            while (time > m_keys[i + 1].time) i++;
            Keyframe a = m_keys[i], b = m_keys[i + 1];
            float span = b.time - a.time;
            if (span <= 0f) return b.value;
            float s = (time - a.time) / span, s2 = s * s, s3 = s2 * s;
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * span * a.outTangent
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * span * b.inTangent;
        }
    }
}
