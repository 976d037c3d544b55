// Stand-in for UnityEngine.Time: simulated time, advanced by the player loop in fixed steps of 0.02 s.
namespace UnityEngine
{
    public class Time
    {
        internal const double step = 0.02;
        internal static double clock, realClock;

        public static float fixedTime => (float)clock;
        /// <summary>
        /// Unity allows setting it.
        /// </summary>
        public static float fixedDeltaTime => (float)step;
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup => (float)realClock;
    }
}
