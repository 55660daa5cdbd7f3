// Stand-in for Unity's Random: seeded pseudo-random numbers (int ranges exclude max, float ranges include it).
using System;

namespace UnityEngine
{
    public class Random
    {
        private static System.Random s_Random = new System.Random();
        private static int s_Seed;

        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Random = new System.Random(value);
            }
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)Math.Min(1.0, s_Random.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // min included, max excluded; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }

        internal static void ResetState()
        {
            s_Seed = 0;
            s_Random = new System.Random();
        }
    }
}
