// Stand-in for Unity's UnityEngine.Application and RuntimePlatform (no engine here): the platform the host set.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.Android;

        // The host decides when the run ends; the request is only printed.
        public static void Quit()
        {
            Engine.Print("application: quit");
        }
    }
}
