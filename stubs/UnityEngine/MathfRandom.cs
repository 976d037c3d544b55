// Stands in for the Unity engine's small static helpers: Mathf, Random, Debug, Screen, QualitySettings, Input.
using System;

namespace UnityEngine
{
    public struct Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;

        public static float Abs(float f) => Math.Abs(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
    }

    public static class Random
    {
        static System.Random rng = new System.Random(
            int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed) ? seed : Environment.TickCount);

        public static void InitState(int seed) => rng = new System.Random(seed);

        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive > minInclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
    }

    public class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public sealed class Screen
    {
        /// <summary>
        /// The size is fixed, unlike Unity, which reports the real window or display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class QualitySettings
    {
        public static void SetQualityLevel(int index) { }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public class Input
    {
        /// <summary>
        /// No input ever arrives here (no touches, keys, clicks or mouse movement), unlike Unity.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
        public static bool GetKey(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static Vector3 mousePosition => new Vector3(0f, 0f, 0f);
    }

    public class RectOffset
    {
        public int right { get; set; }
    }
}
