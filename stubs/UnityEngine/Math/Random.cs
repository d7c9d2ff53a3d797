// Stand-in for the Unity engine (plain, see README): Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random();

        public static void InitState(int seed) => s_Random = new System.Random(seed);

        // A float in [0, 1], both ends included.
        public static float value => (float)(s_Random.Next() / (double)(int.MaxValue - 1));

        // Both ends included; min may be above max.
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        // The max is excluded; equal bounds give min, and a max below min gives a value in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive > minInclusive)
                return (int)(minInclusive + s_Random.NextInt64((long)maxExclusive - minInclusive));
            if (maxExclusive == minInclusive)
                return minInclusive;
            return (int)(maxExclusive + 1 + s_Random.NextInt64((long)minInclusive - maxExclusive));
        }
    }
}
