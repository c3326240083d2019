// Stand-in for Unity's Random (not the engine): a seeded xorshift128 generator, like Unity's, seeded anew at each start as Unity's is.
using System;

namespace UnityEngine
{
    public static class Random
    {
        [Serializable]
        public struct State { public int s0, s1, s2, s3; }

        static uint s_x, s_y, s_z, s_w;

        static Random() { InitState(System.Random.Shared.Next()); }

        public static void InitState(int seed)
        {
            s_x = (uint)seed;
            s_y = s_x * 1812433253u + 1u;
            s_z = s_y * 1812433253u + 1u;
            s_w = s_z * 1812433253u + 1u;
        }

        public static State state
        {
            get => new State { s0 = (int)s_x, s1 = (int)s_y, s2 = (int)s_z, s3 = (int)s_w };
            set { s_x = (uint)value.s0; s_y = (uint)value.s1; s_z = (uint)value.s2; s_w = (uint)value.s3; }
        }

        static uint Next()
        {
            uint t = s_x ^ (s_x << 11);
            s_x = s_y; s_y = s_z; s_z = s_w;
            return s_w = s_w ^ (s_w >> 19) ^ t ^ (t >> 8);
        }

        // min included, max excluded (a max below min gives a value in (max, min]).
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            long span = (long)maxExclusive - minInclusive;
            long offset = (long)(Next() % (ulong)Math.Abs(span));
            return (int)(span > 0 ? minInclusive + offset : minInclusive - offset);
        }
    }
}
