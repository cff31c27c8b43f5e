// Stand-in for Unity's Time (engine stand-in): game time advanced by EngineHost.Step; realtimeSinceStartup
// reads a real stopwatch.
using System.Diagnostics;

namespace UnityEngine
{
    public sealed class Time
    {
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_UnscaledTime;
        internal static float s_UnscaledDeltaTime;
        internal static float s_FixedTime;
        internal static int s_FrameCount;
        internal static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        public static float fixedDeltaTime { get; set; }
        public static float timeScale { get; set; }
        public static int frameCount { get { return s_FrameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        static Time() { ResetClock(); }

        internal static void ResetClock()
        {
            s_Time = s_DeltaTime = s_UnscaledTime = s_UnscaledDeltaTime = s_FixedTime = 0f;
            s_FrameCount = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            s_Clock.Restart();
        }

        internal static void Advance(float unscaledDelta)
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = unscaledDelta;
            s_UnscaledTime += unscaledDelta;
            // deltaTime is not capped here, whereas Unity limits it to Time.maximumDeltaTime.
            s_DeltaTime = unscaledDelta * timeScale;
            s_Time += s_DeltaTime;
        }
    }
}
