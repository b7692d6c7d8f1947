/*
 * Wraps Unity's Debug logging: Log prints only in a development build while logMessage is true,
 * errors and warnings always pass through, and the Assert overloads have empty bodies and ignore
 * their arguments.
 */
using UnityEngine;
using System;

namespace RALTADEX.Common
{
    public static class UnityLog
    {
        public static void Log(object message)
        {
            if (Debug.isDebugBuild && logMessage)
            {
                Debug.Log(message);
            }
        }

        public static void Log(object message, UnityEngine.Object context)
        {
            if (Debug.isDebugBuild && logMessage)
            {
                Debug.Log(message, context);
            }
        }
        public static void LogError(object message)
        {
            Debug.LogError(message);
        }

        public static void LogError(object message, UnityEngine.Object context)
        {
            Debug.LogError(message, context);
        }

        public static void LogWarning(object message)
        {
            Debug.LogWarning(message);
        }

        public static void LogWarning(object message, UnityEngine.Object context)
        {
            Debug.LogWarning(message, context);
        }

        public static void Assert(bool condition)
        {
        }

        public static void Assert(bool condition, UnityEngine.Object context)
        {
        }


        public static void Assert(bool condition, object message)
        {
        }

        public static void Assert(bool condition, object message, UnityEngine.Object context)
        {
        }

        /// <summary>
        /// Shared switch read only by Log; errors and warnings ignore it. Starts true and any
        /// caller can change it.
        /// </summary>
        public static bool logMessage = true;

    }
}
