// Stand-in for the Unity engine (UnityEngine API used by the game's scripts); not Unity's code.
using System;

namespace UnityEngine
{
    /// <summary>Float math helpers with Unity's names.</summary>
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public const float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;

        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;

        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;

        public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);

        public static bool Approximately(float a, float b) =>
            Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
    }

    /// <summary>
    /// Seeded random numbers, so runs repeat. The seed is fixed at start and after Engine.Reset;
    /// Random.InitState(seed) picks another.
    /// </summary>
    public static class Random
    {
        internal const int DefaultSeed = 12345;
        /// <summary>
        /// Unlike Unity, which seeds its generator from an arbitrary value such as the clock when
        /// the player starts, every run here starts from this constant.
        /// </summary>
        static System.Random rng = new System.Random(DefaultSeed);

        /// <summary>
        /// System.Random is not Unity's generator, so the same seed gives different numbers than in
        /// Unity; only runs of this stub repeat each other.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        /// <summary>A float in 0..1.</summary>
        public static float value => (float)rng.NextDouble();

        /// <summary>A float between min and max (inclusive).</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();

        /// <summary>An int from min (inclusive) to max (exclusive); min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return max > min ? (int)rng.NextInt64(min, max) : (int)rng.NextInt64(max + 1L, min + 1L);
        }

        /// <summary>Old name of Range(float, float).</summary>
        public static float RandomRange(float min, float max) => Range(min, max);
    }
}
