// Stand-in for Unity's UnityEngine.Random (no engine here): static random numbers from one System.Random, seedable with InitState.
using System;

namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // In [0, 1], both ends included.
        public static float value
        {
            get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
        }

        // In [min, max], both ends included.
        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // In [min, max); min when max <= min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        // Uniform in the unit disc.
        public static Vector2 insideUnitCircle
        {
            get
            {
                double radius = Math.Sqrt(generator.NextDouble());
                double angle = generator.NextDouble() * 2.0 * Math.PI;
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }
}
