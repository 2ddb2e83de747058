// Stand-in for Post Processing v2's Spline (UnityEngine.Rendering.PostProcessing): a curve whose samples over its bounds are cached in cachedData.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    [Serializable]
    public sealed class Spline
    {
        // Enough samples for every reader in the scripts (a 256-texel lookup texture, a 128-sample copy).
        const int k_Samples = 256;

        public AnimationCurve curve;
        public float[] cachedData;

        readonly float m_ZeroValue;
        readonly Vector2 m_Bounds;
        int m_CachedFrame = -1;

        public Spline(AnimationCurve curve, float zeroValue, bool loop, Vector2 bounds)
        {
            this.curve = curve;
            m_ZeroValue = zeroValue;
            m_Bounds = bounds;
            cachedData = new float[k_Samples];
        }

        // Samples the curve once per frame key; the same key again keeps the cache.
        public void Cache(int frame)
        {
            if (frame == m_CachedFrame)
                return;
            m_CachedFrame = frame;
            for (int i = 0; i < k_Samples; i++)
            {
                float time = m_Bounds.x + (m_Bounds.y - m_Bounds.x) * i / (k_Samples - 1);
                cachedData[i] = curve != null ? curve.Evaluate(time) : m_ZeroValue;
            }
        }
    }
}
