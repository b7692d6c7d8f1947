// Stand-in for Unity's UnityEngine.GameObject (no engine here): components, active state, tag, scene membership
// (kept on the root of each hierarchy), Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;               // the scene of a root object; children belong to their root's scene
        internal bool active = true;

        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted as a tag in this stub; Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            sceneData = SceneManager.Target();
            Engine.objects.Add(this);
            // Every object gets a RectTransform here, even outside UI; in Unity a new GameObject
            // gets a plain Transform.
            transform = (Transform)Attach(typeof(RectTransform));
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal SceneData RootScene
        {
            get
            {
                Transform t = transform;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t.gameObject.sceneData;
            }
        }

        // In a loaded scene (or DontDestroyOnLoad): not a prefab asset, not a scene still being built.
        internal bool IsLive
        {
            get { return RootScene != null && RootScene.loaded; }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (!IsLive)
            {
                return;
            }
            if (!was && activeInHierarchy)
            {
                Lifecycle.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Lifecycle.Deactivate(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            Component c = Attach(componentType);
            if (c is Behaviour b && IsLive && activeInHierarchy)
            {
                Lifecycle.Enable(b);
            }
            return c;
        }

        // A new component without any lifecycle call.
        internal Component Attach(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.owner = this;
            components.Add(c);
            Engine.components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        // Depth first, itself included; inactive objects are skipped.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        // The first active object with that name in the loaded scenes.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
            {
                // Only the whole name is compared here, so a name containing '/' never matches;
                // Unity reads '/' as a path through the hierarchy.
                if (!go.destroyed && go.GetName() == name && go.IsLive && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        // Calls the method of that name (public or not, taking no argument or one that fits) on every component.
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = FindReceiver(c.GetType(), methodName, value);
                if (m == null)
                {
                    continue;
                }
                received = true;
                object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                try
                {
                    m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        private static MethodInfo FindReceiver(Type type, string methodName, object value)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
