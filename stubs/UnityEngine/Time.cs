// Stand-in for Unity's UnityEngine.Time (no engine here): the clock that Engine.Step advances by 1/60 s a frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;         // kept in double so that 60 frames make exactly one second
        internal static double fixedNow;
        internal static int frame;

        public static float time
        {
            get { return (float)now; }
        }

        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Reset()
        {
            now = 0.0;
            fixedNow = 0.0;
            frame = 0;
            deltaTime = 0f;
            fixedDeltaTime = 0.02f;
        }
    }
}
