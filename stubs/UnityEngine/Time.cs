// Stand-in for UnityEngine's Time (the Unity engine is not available here).
namespace UnityEngine
{
    // Simulated clock: StandIn.Engine.Frame advances it by Engine.FrameStep (scaled by timeScale).
    public sealed class Time
    {
        internal static double s_Time;
        internal static double s_Unscaled;

        public static float time => (float)s_Time;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        // Simulated too (unscaled frame time), so runs are repeatable.
        public static float realtimeSinceStartup => (float)s_Unscaled;

        public static float timeScale { get; set; } = 1f;

        public static int frameCount { get; internal set; }
    }
}
