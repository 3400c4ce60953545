// Part of the start: small tools to write a scene in code as a scene file would hold it: named objects,
// UI elements, blank placeholder art, buttons wired to handlers as the inspector wires them.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameHost
{
    public static class SceneKit
    {
        /// <summary>A world object under a parent (null: a root), at a local position.</summary>
        public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Obj<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
        {
            return Obj(name, parent, x, y).AddComponent<T>();
        }

        /// <summary>A UI element (RectTransform) under a parent, at a local position in pixels.</summary>
        public static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T Ui<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
        {
            return Ui(name, parent, x, y).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
        {
            Text t = Ui<Text>(name, parent, x, y);
            t.text = text;
            return t;
        }

        /// <summary>A button whose onClick calls target.method(args), as the inspector wires it.</summary>
        public static Button Button(string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
        {
            GameObject go = Ui(name, parent);
            go.AddComponent<Image>();
            Button b = go.AddComponent<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method, args);
            return b;
        }

        public static Sprite Art(string name) { return new Sprite { name = name }; }

        public static Sprite[] Art(string prefix, int count)
        {
            var s = new Sprite[count];
            for (int i = 0; i < count; i++) s[i] = Art(prefix + " " + i);
            return s;
        }

        /// <summary>
        /// Gives every unset reference field of a component (Text, Image, Button, Transform, GameObject,
        /// SpriteRenderer ...) a child object named after the field, as a prefab or scene would hold it.
        /// Arrays are left alone: their sizes are scene data the caller sets.
        /// </summary>
        public static T Fill<T>(T component, bool ui = true) where T : Component
        {
            for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (f.GetValue(component) is UnityEngine.Object o && o != null) continue;
                    Type ft = f.FieldType;
                    if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract && ft != typeof(Collider2D)) continue;
                    if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != typeof(MonoBehaviour).Assembly) continue;
                    if (ft == typeof(Sprite)) { f.SetValue(component, Art(f.Name)); continue; }
                    if (ft == typeof(Font) || ft == typeof(Camera) || ft == typeof(Canvas)) continue;
                    GameObject child = ui ? Ui(f.Name, component.transform) : Obj(f.Name, component.transform);
                    if (ft == typeof(GameObject)) f.SetValue(component, child);
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform)) f.SetValue(component, child.transform);
                    else if (ft == typeof(Collider2D)) f.SetValue(component, child.AddComponent<BoxCollider2D>());
                    else f.SetValue(component, child.AddComponent(ft));
                }
            return component;
        }

        public static void OnClick(Button b, UnityEngine.Object target, string method, params object[] args)
        {
            b.onClick.AddPersistentListener(target, method, args);
        }
    }
}
