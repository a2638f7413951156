// Stand-in for the game engine's Random: Range over ints excludes the maximum, Range over floats
// and value include both ends; onUnitSphere is a random direction.
using System;

namespace UnityEngine
{
    public static class Random
    {
        // 2^24 steps give every float in [0, 1] at the precision a float holds, both ends included.
        private const int Steps = 1 << 24;
        private static readonly System.Random generator = new System.Random();

        public static float value
        {
            get { return generator.Next(Steps + 1) / (float)Steps; }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                // Uniform over the sphere: a uniform height and a uniform angle round the Y axis.
                float y = value * 2f - 1f;
                float angle = value * 2f * Mathf.PI;
                float ring = (float)Math.Sqrt(Math.Max(0f, 1f - y * y));
                return new Vector3(ring * (float)Math.Cos(angle), y, ring * (float)Math.Sin(angle));
            }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return (int)(min + generator.NextInt64((long)max - min));
            }
            if (max < min)
            {
                // Reversed bounds: a value in (max, min].
                return (int)(min - generator.NextInt64((long)min - max));
            }
            return min;
        }
    }
}
