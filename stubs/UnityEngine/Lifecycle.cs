// Stand-in for Unity's script lifecycle (no engine here): finds Awake, OnEnable, Start, Update, FixedUpdate, OnDisable and
// OnDestroy by name on the most derived declaration (private ones of base classes too) and calls them as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Object> pendingDestroy = new List<Object>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
            {
                return m;
            }
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
            }
            methods[(type, name)] = m;
            return m;
        }

        // An exception is printed and the frame goes on, as in Unity.
        internal static object Call(Behaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        // Awake on first activation (even when disabled), then OnEnable when enabled.
        internal static void Enable(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.isEnabled && !b.onEnabled && !b.destroyed && b.owner.activeInHierarchy)
            {
                b.onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        // The object has just become active in a loaded scene: wake it and its active children, parents first.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy || go.destroyed)
                {
                    return;
                }
                if (c is Behaviour b && !b.destroyed)
                {
                    Enable(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    Activate(child.gameObject);
                }
            }
        }

        // The object has just become inactive: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                }
                if (c is Behaviour b)
                {
                    Disable(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void RunStarts()
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is Behaviour b && !b.started && b.awoken && b.isEnabled && !b.destroyed && b.owner.IsLive && b.owner.activeInHierarchy)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        // Update or FixedUpdate on every started, enabled behaviour of an active object.
        internal static void Run(string name)
        {
            foreach (Component c in Engine.components.ToArray())
            {
                if (c is Behaviour b && b.started && b.isEnabled && !b.destroyed && Find(b.GetType(), name) != null && b.owner.activeInHierarchy)
                {
                    Call(b, name);
                }
            }
        }

        internal static void WakeScene(SceneManagement.SceneData scene)
        {
            foreach (GameObject root in scene.Roots())
            {
                if (root.active && !root.destroyed)
                {
                    Activate(root);
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (Object.IsNull(obj) || obj.destroyQueued)
            {
                return;
            }
            obj.destroyQueued = true;
            pendingDestroy.Add(obj);
        }

        // End of frame: what Destroy was called on goes now (and what its OnDestroy destroys).
        internal static void DestroyQueued()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            Engine.Compact();
        }

        // OnDisable where it was enabled, OnDestroy where it was awake, children too; `== null` from then on.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                DestroyTree(go);
                go.transform.Attach(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                }
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                // A Transform is removed like any other component here; Unity refuses to destroy a
                // Transform and logs an error instead.
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                // Any other Object, such as a ScriptableObject, only gets the destroyed mark here;
                // Unity also calls a ScriptableObject's OnDisable and OnDestroy when it is
                // destroyed.
                obj.destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b && b.awoken && !b.destroyed)
                {
                    Call(b, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutine.StopAll(mb);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static void Reset()
        {
            pendingDestroy.Clear();
        }
    }
}
