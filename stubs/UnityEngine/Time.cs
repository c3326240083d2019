// Stand-in for Unity's Time (not the engine): advanced by PlayerLoopStandIn.RunFrame, 0.1 s a frame (scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 0.1f;
        static double s_time, s_unscaledTime;

        public static float time => (float)s_time;
        /// <summary>
        /// This stub's realtimeSinceStartup counts only frames advanced, unlike Unity, where it
        /// follows the real clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_unscaledTime;
        public static float deltaTime => FrameSeconds * timeScale;
        public static float unscaledDeltaTime => FrameSeconds;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            frameCount++;
            s_time += deltaTime;
            s_unscaledTime += FrameSeconds;
        }

        internal static void Reset()
        {
            s_time = s_unscaledTime = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }
}
