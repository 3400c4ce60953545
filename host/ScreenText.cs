// Part of the start: the screen as text, for a player without a display. It lists the active texts with
// their strings and the active buttons with whether they can be pressed.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    public static class ScreenText
    {
        public static string Show(string path)
        {
            var sb = new StringBuilder();
            int scene = EngineHost.ActiveSceneIndex;
            sb.AppendLine("scene " + scene + " " + (scene >= 0 ? EngineHost.SceneName(scene) : "-") + ", time " + EngineHost.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            GameObject[] roots;
            if (path == null) roots = EngineHost.Roots.ToArray();
            else
            {
                GameObject at = EngineHost.Find(path);
                if (at == null) return "no such object: " + path;
                roots = new[] { at };
            }
            foreach (GameObject root in roots) Walk(root.transform, sb);
            return sb.ToString().TrimEnd();
        }

        static void Walk(Transform t, StringBuilder sb)
        {
            if (!t.gameObject.activeSelf) return;
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return;
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0)
                sb.AppendLine("  text   " + EngineHost.PathOf(t) + ": \"" + text.text.Replace("\n", "\\n") + "\"");
            Button button = t.GetComponent<Button>();
            if (button != null && button.enabled)
                sb.AppendLine("  button " + EngineHost.PathOf(t) + (button.interactable ? "" : " (cannot be pressed)"));
            foreach (Transform child in t.Cast<Transform>()) Walk(child, sb);
        }
    }
}
