// Stand-in for Unity's UnityEngine.SceneManagement (Scene, LoadSceneMode, SceneManager) and AsyncOperation (no engine here):
// a scene's content comes from the builder the host registered for its path; LoadScene finishes on the next frame,
// LoadSceneAsync on a later frame, UnloadScene at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    internal sealed class SceneData
    {
        internal readonly string name;
        internal readonly string path;
        internal bool loaded;

        internal SceneData(string name, string path)
        {
            this.name = name;
            this.path = path;
        }

        internal GameObject[] Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
            {
                if (!go.destroyed && go.transform.parentTransform == null && go.sceneData == this)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }
    }

    public struct Scene
    {
        internal SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string path
        {
            get { return data?.path; }
        }

        public bool isLoaded
        {
            get { return data != null && data.loaded; }
        }

        public GameObject[] GetRootGameObjects()
        {
            // A scene with no data gives an empty array here, unlike Unity, which throws
            // ArgumentException for an invalid scene.
            return data == null ? new GameObject[0] : data.Roots();
        }

        public static bool operator ==(Scene a, Scene b)
        {
            return ReferenceEquals(a.data, b.data);
        }

        public static bool operator !=(Scene a, Scene b)
        {
            return !ReferenceEquals(a.data, b.data);
        }

        public override bool Equals(object other)
        {
            return other is Scene s && s == this;
        }

        public override int GetHashCode()
        {
            return data == null ? 0 : data.GetHashCode();
        }
    }

    public static class SceneManager
    {
        private sealed class PendingLoad
        {
            internal string path;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;      // null for LoadScene
            internal int frame;
        }

        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<SceneData> scenes = new List<SceneData>();     // loaded, in load order
        private static readonly Stack<SceneData> building = new Stack<SceneData>();
        private static readonly List<PendingLoad> pending = new List<PendingLoad>();
        private static SceneData active;
        internal static SceneData dontDestroy;
        private static SceneData prefabs;          // never loaded: what is in it is never woken

        static SceneManager()
        {
            Reset();
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // A scene with no registered builder throws InvalidOperationException here at the
            // call, unlike Unity, which logs an error and loads nothing; the same holds for
            // LoadSceneAsync, which in Unity then returns null.
            Builder(sceneName);
            pending.Add(new PendingLoad { path = sceneName, mode = mode, frame = Time.frame });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Builder(sceneName);
            AsyncOperation op = new AsyncOperation();
            pending.Add(new PendingLoad { path = sceneName, mode = mode, operation = op, frame = Time.frame });
            return op;
        }

        public static bool UnloadScene(Scene scene)
        {
            if (!scene.isLoaded || scene.data == dontDestroy)
            {
                return false;
            }
            Unload(scene.data);
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            // Only the bare name, the last segment of the path, matches here, while Unity also
            // accepts the scene's path as shown in the build settings, without the .unity
            // extension.
            return new Scene(scenes.Find(s => s.name == name));
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded || scene.data == dontDestroy)
            {
                return false;
            }
            active = scene.data;
            return true;
        }

        // The scene that new objects go into: the one being built, else the active one.
        internal static SceneData Target()
        {
            if (building.Count > 0)
            {
                return building.Peek();
            }
            if (active == null)
            {
                active = new SceneData("", "") { loaded = true };
                scenes.Add(active);
            }
            return active;
        }

        // The registered path, or (as Unity accepts a bare scene name) the one whose last segment is that name.
        private static string Builder(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
            {
                return sceneName;
            }
            foreach (string path in builders.Keys)
            {
                if (path.Substring(path.LastIndexOf('/') + 1) == sceneName)
                {
                    return path;
                }
            }
            throw new InvalidOperationException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings (no builder registered).");
        }

        // Builds the scene with lifecycle held, then wakes it.
        internal static void Load(string sceneName, LoadSceneMode mode)
        {
            string path = Builder(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in scenes.ToArray())
                {
                    Unload(s);
                }
            }
            SceneData data = new SceneData(path.Substring(path.LastIndexOf('/') + 1), "Assets/" + path + ".unity");
            scenes.Add(data);
            building.Push(data);
            try
            {
                builders[path]();
            }
            finally
            {
                building.Pop();
            }
            data.loaded = true;
            if (mode == LoadSceneMode.Single || active == null)
            {
                active = data;
            }
            Lifecycle.WakeScene(data);
        }

        internal static GameObject BuildPrefab(Func<GameObject> build)
        {
            building.Push(prefabs);
            try
            {
                return build();
            }
            finally
            {
                building.Pop();
            }
        }

        private static void Unload(SceneData s)
        {
            foreach (GameObject root in s.Roots())
            {
                Lifecycle.DestroyNow(root);
            }
            s.loaded = false;
            scenes.Remove(s);
            if (active == s)
            {
                active = scenes.Count > 0 ? scenes[0] : null;
            }
            Engine.Compact();
        }

        // At the start of a frame the LoadScene requests; at step (5) the LoadSceneAsync ones from earlier frames.
        internal static void RunPending(bool async)
        {
            foreach (PendingLoad p in pending.ToArray())
            {
                if ((p.operation != null) == async && p.frame < Time.frame)
                {
                    pending.Remove(p);
                    Load(p.path, p.mode);
                    if (p.operation != null)
                    {
                        p.operation.progress = 1f;
                        p.operation.isDone = true;
                    }
                }
            }
        }

        internal static void Reset()
        {
            builders.Clear();
            scenes.Clear();
            building.Clear();
            pending.Clear();
            active = null;
            dontDestroy = new SceneData("DontDestroyOnLoad", "") { loaded = true };
            prefabs = new SceneData("", "");
        }
    }
}
