// Stand-in for Unity's Object.Instantiate (no engine here): copies the whole GameObject hierarchy of the original into the
// active scene. Serialized fields are copied, references into the copied hierarchy pointing at the copies; the rest of
// each component is as freshly constructed. The copy wakes once it is complete.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects and components can be cloned here; Unity can also instantiate any
            // other Object, such as a ScriptableObject.
            if (Object.IsNull(source))
            {
                throw new ArgumentException("The Object you want to instantiate is null or not a GameObject or component.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = source.transform.position;
            root.transform.localRotation = source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map, 0);
                    if (c is Behaviour b)
                    {
                        ((Behaviour)pair.Value).isEnabled = b.isEnabled;
                    }
                }
            }
            if (root.IsLive && root.active)
            {
                Lifecycle.Activate(root);
            }
            return (T)map[original];
        }

        // Blank objects and components, linked and posed like the source; no lifecycle call.
        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            Transform from = source.transform;
            // The copy is always a RectTransform, even when the source had a plain Transform;
            // Unity's clone keeps the source's transform type.
            RectTransform to = (RectTransform)copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            if (from is RectTransform rect)
            {
                to.anchoredPosition = rect.anchoredPosition;
                to.sizeDelta = rect.sizeDelta;
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.Attach(c.GetType());
                }
            }
            foreach (Transform child in from.children)
            {
                CopyTree(child.gameObject, map).transform.Attach(to);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(source.GetType(), true))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Array result = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return result;
            }
            if (value is IList list)
            {
                IList result = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    result.Add(CopyValue(item, map, depth + 1));
                }
                return result;
            }
            object nested = Activator.CreateInstance(t, true);
            CopyFields(value, nested, map, depth + 1);
            return nested;
        }
    }
}
