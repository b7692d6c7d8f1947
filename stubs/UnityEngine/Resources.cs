// Stand-in for Unity's UnityEngine.Resources (no engine here): a path gives the prefab the host registered, else the data
// asset read from <Engine.ResourcesFolder>/<path>.json, else, for art (Texture, Sprite, Material, AudioClip...), a blank
// placeholder named after the path. Each path is loaded once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        internal static Object Load(string path, Type type)
        {
            if (!cache.TryGetValue(path, out Object asset))
            {
                if (prefabs.TryGetValue(path, out Func<GameObject> build))
                {
                    asset = SceneManagement.SceneManager.BuildPrefab(build);
                }
                else if (JsonAssets.Exists(path))
                {
                    asset = JsonAssets.Load(path, type);
                }
                else if (!type.IsAbstract && type != typeof(Object) && !typeof(GameObject).IsAssignableFrom(type)
                    && !typeof(Component).IsAssignableFrom(type) && !typeof(ScriptableObject).IsAssignableFrom(type))
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    asset.name = path;
                }
                if (asset == null)
                {
                    return null;
                }
                cache[path] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void Reset()
        {
            cache.Clear();
            prefabs.Clear();
        }
    }
}
