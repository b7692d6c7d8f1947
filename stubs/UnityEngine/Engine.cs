// Not part of Unity: the host's handle on this engine stand-in. The host sets it up, registers what scenes and prefabs
// hold, feeds input and runs the frames; everything printed goes through Output.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static string ResourcesFolder;
        public static string PrefsFile;
        public static Action<string> Output = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();       // live ones, in creation order
        internal static readonly List<Component> components = new List<Component>();

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPlatform(RuntimePlatform p)
        {
            Application.platform = p;
        }

        public static void RegisterScene(string path, Action build)
        {
            SceneManager.builders[path] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Resources.prefabs[path] = build;
        }

        public static void LoadFirstScene(string path)
        {
            SceneManager.Load(path, LoadSceneMode.Single);
        }

        // One frame of 1/60 s.
        public static void Step()
        {
            Time.frame++;
            // Every frame here lasts exactly 1/60 s, so deltaTime never varies, unlike Unity,
            // where it is the measured time of the previous frame.
            Time.deltaTime = 1f / 60f;
            Time.now += 1.0 / 60.0;
            Input.BeginFrame();
            SceneManager.RunPending(false);
            Lifecycle.RunStarts();
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Lifecycle.Run("FixedUpdate");
            }
            Lifecycle.RunStarts();
            Lifecycle.Run("Update");
            Coroutine.ResumeAll();
            SceneManager.RunPending(true);
            Lifecycle.DestroyQueued();
            Input.EndFrame();
        }

        public static void FillPlaceholders(GameObject root)
        {
            Placeholders.Fill(root, 0);
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.pendingTouches = touches ?? new Touch[0];
        }

        public static void PressKey(KeyCode key)
        {
            Input.pendingKeys.Add(key);
        }

        // Forgets everything: what existed before counts as destroyed.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            Lifecycle.Reset();
            Coroutine.Reset();
            SceneManager.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            EventSystem.current = null;
            Random.InitState(Environment.TickCount);
        }

        // Every live component of type T in the loaded scenes and DontDestroyOnLoad, active or not, in creation order.
        public static T[] FindAll<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed && c.owner.IsLive)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        internal static void Print(string message)
        {
            Output?.Invoke(string.Format(CultureInfo.InvariantCulture, "[{0:F2}] {1}", Time.time, message));
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
        }
    }
}
