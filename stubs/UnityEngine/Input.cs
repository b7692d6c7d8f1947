// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode (no engine here): the touches and key presses the
// host feeds through Engine.SetTouches and Engine.PressKey, taking effect at the start of the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        private static Touch[] touches = new Touch[0];
        internal static Touch[] pendingTouches;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Step (1) of the frame.
        internal static void BeginFrame()
        {
            // Touches stay unchanged, phases included, in every frame until the host feeds new
            // ones; in Unity a touch moves on from Began by itself.
            if (pendingTouches != null)
            {
                touches = pendingTouches;
                pendingTouches = null;
            }
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
        }

        internal static void Reset()
        {
            touches = new Touch[0];
            pendingTouches = null;
            keysDown.Clear();
            pendingKeys.Clear();
        }
    }
}
