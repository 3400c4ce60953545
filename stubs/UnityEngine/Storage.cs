// Stand-in for Unity's PlayerPrefs (a key store persisted to a file in Application.persistentDataPath),
// Resources/TextAsset (files under the build output's Resources folder) and JsonUtility (public and
// [SerializeField] fields, arrays, lists, nested [Serializable] classes, enums as numbers, as Unity does).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonValue> store;
        static bool dirty;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonValue> Store
        {
            get
            {
                if (store != null) return store;
                store = new Dictionary<string, JsonValue>();
                if (File.Exists(FilePath))
                    foreach (var kv in JsonNode.Parse(File.ReadAllText(FilePath)).AsObject())
                        store[kv.Key] = kv.Value.AsValue();
                return store;
            }
        }
        internal static void Reload() { store = null; dirty = false; }
        internal static void Flush() { if (dirty) Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var o = new JsonObject();
            foreach (var kv in Store) o[kv.Key] = kv.Value.DeepClone();
            File.WriteAllText(FilePath, o.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            dirty = false;
        }
        static void Set(string key, JsonValue v) { Store[key] = v; dirty = true; }
        public static void SetInt(string key, int value) { Set(key, JsonValue.Create(value)); }
        public static void SetString(string key, string value) { Set(key, JsonValue.Create(value ?? "")); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Store.TryGetValue(key, out JsonValue v) && v.TryGetValue(out int i) ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Store.TryGetValue(key, out JsonValue v) && v.TryGetValue(out string s) ? s : defaultValue;
        }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteAll() { Store.Clear(); dirty = true; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
        /// <summary>
        /// Every file found becomes a TextAsset holding its text, trying .json, .txt, .bytes and
        /// then the bare path. Unity instead returns the asset's own type, such as a texture or a
        /// prefab, so here Load&lt;T&gt; for any other T gives null.
        /// </summary>
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".json", ".txt", ".bytes", "" })
            {
                string f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Write(obj, obj.GetType()).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object target = Activator.CreateInstance(type, true);
            Fill(target, JsonNode.Parse(json).AsObject());
            return target;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new Stack<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Push(t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral)
                        yield return f;
        }

        static JsonNode Write(object v, Type type)
        {
            // A null field of a nested class type is written as JSON null here, whereas Unity's
            // serializer writes such a field as an object with default values.
            if (v == null) return type == typeof(string) ? JsonValue.Create("") : IsList(type) ? new JsonArray() : null;
            if (type.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
            if (v is string s) return JsonValue.Create(s);
            if (v is bool b) return JsonValue.Create(b);
            if (v is float f) return JsonValue.Create(f);
            if (v is double d) return JsonValue.Create(d);
            if (type.IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            if (v is IList list && IsList(type))
            {
                var a = new JsonArray();
                Type et = ElementType(type);
                foreach (object e in list) a.Add(Write(e, et));
                return a;
            }
            var o = new JsonObject();
            foreach (FieldInfo fi in SerializedFields(type)) o[fi.Name] = Write(fi.GetValue(v), fi.FieldType);
            return o;
        }

        static void Fill(object target, JsonObject o)
        {
            foreach (FieldInfo fi in SerializedFields(target.GetType()))
                if (o.TryGetPropertyValue(fi.Name, out JsonNode n) && n != null) fi.SetValue(target, Read(n, fi.FieldType));
        }

        static object Read(JsonNode n, Type type)
        {
            if (type == typeof(string)) return n.GetValue<JsonElement>().ValueKind == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
            if (type == typeof(bool)) return n.GetValue<JsonElement>().ValueKind == JsonValueKind.True || (n.GetValue<JsonElement>().ValueKind == JsonValueKind.Number && n.GetValue<double>() != 0);
            if (type.IsEnum) return Enum.ToObject(type, (long)n.GetValue<double>());
            if (type.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), type, CultureInfo.InvariantCulture);
            if (IsList(type))
            {
                Type et = ElementType(type);
                var items = new List<object>();
                foreach (JsonNode e in n.AsArray()) items.Add(e == null ? null : Read(e, et));
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object e in items) list.Add(e);
                return list;
            }
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, n.AsObject());
            return obj;
        }

        static bool IsList(Type t) { return t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)); }
        static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }
    }
}
