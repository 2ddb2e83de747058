// Stand-in for Unity's Random (UnityEngine): seedable pseudo-random numbers drawn from System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static void InitState(int seed)
        {
            s_Rng = new System.Random(seed);
        }

        // In [0, 1], both ends inclusive as in Unity.
        public static float value
        {
            get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); }
        }

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return s_Rng.Next(minInclusive, maxExclusive);
            return s_Rng.Next(maxExclusive + 1, minInclusive + 1);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = s_Rng.NextDouble() * 2.0 * Math.PI;
                double radius = Math.Sqrt(s_Rng.NextDouble());
                return new Vector2((float)(Math.Cos(angle) * radius), (float)(Math.Sin(angle) * radius));
            }
        }
    }
}
