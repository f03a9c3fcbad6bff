// Stand-in for the Unity engine: Mathf (float maths) and Random (the engine's random numbers).
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static float Sin(float f)
        {
            return (float)Math.Sin(f);
        }

        public static float Cos(float f)
        {
            return (float)Math.Cos(f);
        }

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }

        public static float Atan(float f)
        {
            return (float)Math.Atan(f);
        }

        public static float Sqrt(float f)
        {
            return (float)Math.Sqrt(f);
        }

        public static float Floor(float f)
        {
            return (float)Math.Floor(f);
        }

        // Halves round to the even neighbour, as in the engine.
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }

        public static int Max(int a, int b)
        {
            return a > b ? a : b;
        }

        public static float Min(params float[] values)
        {
            if (values.Length == 0)
            {
                return 0f;
            }
            float m = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                if (values[i] < m)
                {
                    m = values[i];
                }
            }
            return m;
        }

        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Clamp01(t);
        }

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }

        internal static float Clamp01(float f)
        {
            if (f < 0f)
            {
                return 0f;
            }
            return f > 1f ? 1f : f;
        }
    }

    public static class Random
    {
        private static readonly System.Random sRandom = new System.Random();

        // Both ends included.
        public static float Range(float min, float max)
        {
            // NextDouble stays below 1, so max comes back only where float rounding reaches it;
            // Unity's float Range can return max itself.
            return min + (float)sRandom.NextDouble() * (max - min);
        }

        // The maximum is excluded; equal ends give min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return sRandom.Next(min, max);
        }
    }
}
