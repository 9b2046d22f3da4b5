// Stand-in for Unity's engine: Random, the shared random number source, backed by System.Random.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static int currentSeed;
        static System.Random generator;

        static Random()
        {
            Reset();
        }

        // Setting a seed restarts the sequence: the same seed always gives the same numbers.
        public static int seed
        {
            get { return currentSeed; }
            set
            {
                currentSeed = value;
                generator = new System.Random(value);
            }
        }

        // A float in 0..1, both ends included.
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        // min included, max excluded; with min > max the range runs the other way; min == max gives min.
        public static int Range(int min, int max)
        {
            if (min < max)
                return min + generator.Next(max - min);
            if (min > max)
                return min - generator.Next(min - max);
            return min;
        }

        // Both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // A fresh, unpredictable sequence, as at the start of a run.
        internal static void Reset()
        {
            seed = Environment.TickCount ^ Guid.NewGuid().GetHashCode();
        }
    }
}
