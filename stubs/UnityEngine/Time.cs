// Stand-in for UnityEngine.Time: the clocks, advanced by the frame loop (Host.Frame).
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)exactTime; } }
        internal static double exactTime;
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            // Unlike Unity, deltaTime is not capped at Time.maximumDeltaTime, so a long frame
            // passes through in full.
            deltaTime = seconds * timeScale;
            exactTime += (double)seconds * timeScale;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            exactTime = 0;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = 0f;
            frameCount = 0;
        }
    }
}
