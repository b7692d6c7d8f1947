// Stand-in for Unity's UnityEngine.Screen (no engine here): the size the host set in pixels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }
}
