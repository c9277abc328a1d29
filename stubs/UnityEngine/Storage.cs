// Stand-in for Unity: PlayerPrefs kept in a JSON file in the working directory, and JsonUtility
// over the fields of [Serializable] classes, as Unity serializes them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>Host hook: where the preferences are kept.</summary>
        public static string path = "PlayerPrefs.json";
        static JsonObject prefs;
        static string loadedFrom;

        static JsonObject Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    prefs = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
                }
                return prefs;
            }
        }

        public static int GetInt(string key) => Prefs[key] is JsonNode n && n.GetValueKind() == JsonValueKind.Number ? n.GetValue<int>() : 0;
        public static string GetString(string key) => Prefs[key] is JsonNode n && n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : "";
        /// <summary>
        /// Each set writes the whole file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }

        public static void DeleteAll()
        {
            prefs = new JsonObject();
            loadedFrom = path;
            Save();
        }

        static void Save() => File.WriteAllText(path, Prefs.ToJsonString());
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => Write(obj, obj.GetType()).ToJsonString();

        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T));

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    yield return f;
        }

        static JsonNode Write(object value, Type type)
        {
            // A null value becomes JSON null here, unlike Unity, which writes an empty string for
            // a null string and a default object for a null nested class.
            if (value == null) return null;
            if (type == typeof(string) || type.IsPrimitive) return JsonValue.Create(value);
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt32(value));
            if (value is IList list)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var array = new JsonArray();
                foreach (object item in list) array.Add(Write(item, element));
                return array;
            }
            var node = new JsonObject();
            foreach (FieldInfo f in Fields(type)) node[f.Name] = Write(f.GetValue(value), f.FieldType);
            return node;
        }

        static object Read(JsonNode node, Type type)
        {
            if (node == null) return null;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (node is JsonArray array)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                IList list = type.IsArray ? Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = Read(array[i], element);
                    if (type.IsArray) list[i] = item; else list.Add(item);
                }
                return list;
            }
            object obj = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (FieldInfo f in Fields(type))
                if (node.AsObject().TryGetPropertyValue(f.Name, out JsonNode value))
                    f.SetValue(obj, Read(value, f.FieldType));
            return obj;
        }
    }
}
