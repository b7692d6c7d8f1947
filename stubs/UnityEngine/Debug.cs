// Stand-in for Unity's UnityEngine.Debug (no engine here): messages are printed through Engine.Output with the time;
// errors start "ERROR: ", warnings "WARNING: ". A debug build.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return true; }
        }

        public static void Log(object message)
        {
            Engine.Print(Text(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Engine.Print("WARNING: " + Text(message));
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Engine.Print("ERROR: " + Text(message));
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        // How the engine reports an exception thrown by a script: printed, and the frame goes on.
        internal static void LogException(Exception e)
        {
            LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
