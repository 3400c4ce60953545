// Part of the Unity engine stand-in: what Instantiate copies. Like Unity, a clone gets the serialized
// fields of each component (public or [SerializeField]; for the engine's own components, all their state),
// and every reference to an object inside the cloned hierarchy points at its counterpart in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        internal static GameObject CloneHierarchy(GameObject source)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<(Component from, Component to)>();
            bool wasLoading = EngineHost.loading;
            EngineHost.loading = true;
            GameObject copy;
            try { copy = CopyTree(source, null, map, pairs); }
            finally { EngineHost.loading = wasLoading; }
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            if (parent != null) go.transform.SetParentRaw(parent);
            go.transform.CopyLocal(src.transform);
            if (src.transform is RectTransform sr) ((RectTransform)go.transform).CopyRect(sr);
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static bool EngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && Serializable(f.FieldType);
                    if (serialized || (EngineType(t) && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))) yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Unity does not serialize multidimensional arrays, or arrays and lists whose elements
            // are themselves arrays or lists. This check accepts all of them, because it only
            // recurses on the element type.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return EngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Unity's serializer never leaves a serialized array, list, string or [Serializable] field null.</summary>
        internal static void InitSerialized(object target)
        {
            if (EngineType(target.GetType())) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || EngineType(f.DeclaringType)) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    object v = Activator.CreateInstance(t, true);
                    InitSerialized(v);
                    f.SetValue(target, v);
                }
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        static object Copy(object v, Type type, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), t.GetElementType(), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) n.Add(Copy(e, t.GetGenericArguments()[0], map));
                return n;
            }
            if (!Serializable(t)) return v;
            return CopyObject(v, map);
        }

        internal static object CopyObject(object v, Dictionary<object, object> map)
        {
            Type t = v.GetType();
            // Reusing the copy made for an object already seen keeps shared references shared and
            // stops cycles. Unity's serializer instead copies a plain [Serializable] class inline
            // for each field that holds it, so two fields pointing at one instance end up with two
            // separate copies there.
            if (map.TryGetValue(v, out object done)) return done;
            object n = t.IsValueType ? v : Activator.CreateInstance(t, true);
            if (!t.IsValueType) map[v] = n;
            foreach (FieldInfo f in Fields(t)) f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map));
            return n;
        }
    }
}
