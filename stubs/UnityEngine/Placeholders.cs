// Not part of Unity: fills a scene object's still-null serialized references with blank child objects, as a scene's
// saved references would point at real objects (Engine.FillPlaceholders).
using System;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        private const int MaxDepth = 6;

        // Every component of go and of its descendants; depth counts the placeholders nested so far.
        internal static void Fill(GameObject go, int depth)
        {
            Transform[] children = go.transform.children.ToArray();
            foreach (Component c in go.components.ToArray())
            {
                foreach (FieldInfo f in Serialization.Fields(c.GetType(), false))
                {
                    Type t = f.FieldType;
                    if (t.IsArray && IsReference(t.GetElementType()))
                    {
                        Array array = (Array)f.GetValue(c) ?? Array.CreateInstance(t.GetElementType(), 1);
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (Object.IsNull(array.GetValue(i) as Object))
                            {
                                array.SetValue(Make(c, f.Name, t.GetElementType(), depth), i);
                            }
                        }
                        f.SetValue(c, array);
                    }
                    else if (IsReference(t) && Object.IsNull(f.GetValue(c) as Object))
                    {
                        f.SetValue(c, Make(c, f.Name, t, depth));
                    }
                }
            }
            foreach (Transform child in children)
            {
                Fill(child.gameObject, depth);
            }
        }

        private static bool IsReference(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        private static Object Make(Component owner, string name, Type t, int depth)
        {
            if (depth >= MaxDepth)
            {
                return null;
            }
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            Object value = t == typeof(GameObject) ? child
                : typeof(Transform).IsAssignableFrom(t) ? child.transform : (Object)child.AddComponent(t);
            Fill(child, depth + 1);
            return value;
        }
    }
}
