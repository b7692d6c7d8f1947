/*
 * Loads scenes by path and keeps track of which paths are loading and which are loaded, on top of
 * Unity's own scene loading. LoadSceneAsync marks a path as loading and starts a coroutine. The
 * coroutine polls Unity's async operation and reports progress, finds the scene by its file name,
 * and waits until that scene is loaded. It then moves the path from the loading list to the loaded
 * map, raises onSceneLoaded and makes the scene active. UnloadScene drops a path's entry, and
 * ConvertScene finds a component on a loaded scene's root objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace RALTADEX.Common.SceneManagement {
    public class SceneManager: MonoSingleton<SceneManager>
    {

        public string currentBattleScenePath { get; private set; }
        /// <summary>
        /// Keys are the paths exactly as passed to LoadSceneAsync. A path sits in loadingScenes
        /// until its coroutine finishes and then moves here, so it is never in both at once.
        /// </summary>
        private Dictionary<string, Scene> loadedScenes = new Dictionary<string, Scene>();
        private List<string> loadingScenes = new List<string>();

        /// <summary>
        /// Raised once per completed load, after the scene is recorded and before it becomes the
        /// active scene.
        /// </summary>
        public event System.Action<Scene, LoadSceneMode> onSceneLoaded;

        protected override void OnAwake()
        {
        }

        void OnDestroy()
        {
        }


        /// <summary>
        /// A path already loaded or still loading is skipped quietly, and the callback never fires.
        /// </summary>
        public void LoadSceneAsync(string scenePath, System.Action<float> progressCallback, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            if (loadedScenes.ContainsKey(scenePath) || loadingScenes.Contains(scenePath))
                return;

            loadingScenes.Add(scenePath);
            StartCoroutine(StartLoadSceneAsync(scenePath, progressCallback, mode));
        }

        /// <summary>
        /// Finds the path by comparing every entry with the scene. If several paths map to the same
        /// scene, the last match in enumeration order is the one removed.
        /// </summary>
        public void UnloadScene(Scene scene)
        {
            string s = string.Empty;
            foreach (KeyValuePair<string, Scene> kvp in loadedScenes)
            {
                if (kvp.Value == scene)
                    s = kvp.Key;
            }

            UnityEngine.SceneManagement.SceneManager.UnloadScene(scene);
            loadedScenes.Remove(s);
        }

        /// <summary>
        /// Only paths in loadedScenes are unloaded. A path that is still loading, or was never
        /// loaded, is ignored.
        /// </summary>
        public void UnloadScene(string scenePath)
        {
            if (loadedScenes.ContainsKey(scenePath))
                UnloadScene(loadedScenes[scenePath]);
        }

        /// <summary>
        /// Searches only the root objects, in the order the scene returns them, and returns the
        /// first one that has a T; children are not searched. An unloaded scene or no match gives
        /// null, since T is a Component.
        /// </summary>
        public static T ConvertScene<T>(Scene scene) where T : Component
        {
            if (scene.isLoaded)
            {
                GameObject[] objs = scene.GetRootGameObjects();
                foreach (GameObject go in objs)
                {
                    T t = go.GetComponent<T>();
                    if (t != null)
                        return t;
                }
            }
            return default(T);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode loadMode)
        {
        }

        private IEnumerator StartLoadSceneAsync(string scenePath, System.Action<float> progressCallback, LoadSceneMode mode = LoadSceneMode.Additive)
        {
            AsyncOperation op = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenePath, mode);
            while (!op.isDone)
            {
                // The callback only receives values while the operation is still running. Once
                // isDone is true the loop ends, so no further progress call is made.
                if (progressCallback != null)
                    progressCallback(op.progress);
                yield return null;
            }

            // Takes the text after the last '/', so "Scenes/Battle" gives "Battle". A path with no
            // '/' gives -1 + 1 = 0, and the whole path is used.
            string sceneName = scenePath.Substring(scenePath.LastIndexOf('/') + 1);
            Scene loadScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sceneName);
            while (!loadScene.isLoaded)
                yield return null;

            // Add throws if the path is already present, so LoadSceneAsync blocks a path that is
            // still loading.
            loadingScenes.Remove(scenePath);
            loadedScenes.Add(scenePath, loadScene);

            if (onSceneLoaded != null)
                onSceneLoaded(loadScene, mode);

            // The scene becomes active last, after onSceneLoaded subscribers have already run.
            UnityEngine.SceneManagement.SceneManager.SetActiveScene(loadScene);
        }
    }

}
