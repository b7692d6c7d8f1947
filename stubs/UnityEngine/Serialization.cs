// Stand-in for Unity's serialization rules (no engine here): which fields Unity would save, as used by Instantiate,
// the JSON data assets and the placeholder fill.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly HashSet<Type> coreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(object)
        };

        // Fields of the type and its base classes that Unity serializes: public or [SerializeField], not static,
        // readonly or [NonSerialized], of a serializable type. With engineState, every such-typed field that an engine
        // class (namespace UnityEngine) declares counts too, as Unity keeps an engine component's whole state.
        internal static IEnumerable<FieldInfo> Fields(Type type, bool engineState)
        {
            for (Type t = type; t != null && !coreTypes.Contains(t); t = t.BaseType)
            {
                bool engine = engineState && IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType))
                    {
                        continue;
                    }
                    if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                return t.GetArrayRank() == 1 && !e.IsArray && IsSerializable(e);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = t.GetGenericArguments()[0];
                return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(e);
            }
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)
                || t.Namespace != null && t.Namespace.StartsWith("System"))
            {
                return false;
            }
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static bool IsEngineType(Type t)
        {
            return t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));
        }
    }
}
