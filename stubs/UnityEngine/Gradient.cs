// Stand-in for UnityEngine.Gradient (the Unity engine is not to be had here): colour and alpha keys along [0, 1],
// evaluated by blending the neighbouring keys linearly, as Unity's blend mode does.
namespace UnityEngine
{
    /// <summary>
    /// Gradient keeps its colour and alpha keys in separate arrays sorted by time and blends each
    /// on its own, so Evaluate joins the blended colour with the blended alpha; a time before the
    /// first key or after the last gives that key's value.
    /// </summary>
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    public class Gradient
    {
        GradientColorKey[] m_colors = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        GradientAlphaKey[] m_alphas = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>The keys, as the inspector holds them (a new gradient is white all along).</summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_colors = (GradientColorKey[])colorKeys.Clone();
            m_alphas = (GradientAlphaKey[])alphaKeys.Clone();
            System.Array.Sort(m_colors, (a, b) => a.time.CompareTo(b.time));
            System.Array.Sort(m_alphas, (a, b) => a.time.CompareTo(b.time));
        }

        public Color Evaluate(float time)
        {
            Color c = EvaluateColor(time);
            c.a = EvaluateAlpha(time);
            return c;
        }

        Color EvaluateColor(float t)
        {
            if (m_colors.Length == 0) return Color.white;
            if (t <= m_colors[0].time) return m_colors[0].color;
            for (int i = 1; i < m_colors.Length; i++)
                if (t <= m_colors[i].time)
                {
                    GradientColorKey a = m_colors[i - 1], b = m_colors[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.color : Color.Lerp(a.color, b.color, (t - a.time) / span);
                }
            return m_colors[m_colors.Length - 1].color;
        }

        float EvaluateAlpha(float t)
        {
            if (m_alphas.Length == 0) return 1f;
            if (t <= m_alphas[0].time) return m_alphas[0].alpha;
            for (int i = 1; i < m_alphas.Length; i++)
                if (t <= m_alphas[i].time)
                {
                    GradientAlphaKey a = m_alphas[i - 1], b = m_alphas[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.alpha : Mathf.Lerp(a.alpha, b.alpha, (t - a.time) / span);
                }
            return m_alphas[m_alphas.Length - 1].alpha;
        }
    }
}
