// Stand-in for Unity's data assets (no engine here): a ScriptableObject read from a JSON file. The top object's keys fill
// the serialized fields by exact name (a missing key keeps the initializer's value; "$type" picks a subclass by its short
// name); enums by name, vectors, colours and curves as objects, lists and arrays as arrays, a ScriptableObject field as an
// inline object, any other Object field as a Resources path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class JsonAssets
    {
        private static string FilePath(string path)
        {
            return Path.Combine(Engine.ResourcesFolder ?? "", path + ".json");
        }

        internal static bool Exists(string path)
        {
            return File.Exists(FilePath(path));
        }

        internal static Object Load(string path, Type type)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            // A missing file throws here, where Unity's Resources.Load gives null for a missing
            // asset.
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath(path)), options))
            {
                ScriptableObject asset = ReadAsset(doc.RootElement, type);
                if (asset != null)
                {
                    asset.name = path.Substring(path.LastIndexOf('/') + 1);
                }
                return asset;
            }
        }

        private static ScriptableObject ReadAsset(JsonElement json, Type type)
        {
            if (json.TryGetProperty("$type", out JsonElement typeName))
            {
                type = FindType(typeName.GetString(), type);
            }
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return null;
            }
            ScriptableObject asset = ScriptableObject.CreateInstance(type);
            Fill(asset, json);
            return asset;
        }

        private static Type FindType(string shortName, Type baseType)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == shortName && baseType.IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            throw new InvalidOperationException("No type named " + shortName + " derives from " + baseType.Name);
        }

        private static void Fill(object target, JsonElement json)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType(), false))
            {
                if (json.TryGetProperty(f.Name, out JsonElement value))
                {
                    f.SetValue(target, Read(value, f.FieldType));
                }
            }
        }

        private static object Read(JsonElement json, Type t)
        {
            if (json.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return json.ValueKind == JsonValueKind.String ? json.GetString() : json.GetRawText();
            }
            if (t == typeof(bool))
            {
                return json.GetBoolean();
            }
            if (t.IsEnum)
            {
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(t, json.GetString()) : Enum.ToObject(t, json.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return Convert.ChangeType(json.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                Type e = t.GetElementType();
                Array array = Array.CreateInstance(e, json.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in json.EnumerateArray())
                {
                    array.SetValue(Read(item, e), i++);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in json.EnumerateArray())
                {
                    list.Add(Read(item, t.GetGenericArguments()[0]));
                }
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (json.ValueKind == JsonValueKind.String)
                {
                    return Resources.Load(json.GetString(), t);
                }
                return typeof(ScriptableObject).IsAssignableFrom(t) ? ReadAsset(json, t) : null;
            }
            object value = Activator.CreateInstance(t, true);
            Fill(value, json);
            return value;
        }
    }
}
