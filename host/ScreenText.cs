// Part of the start: the screen as text, for a player without a display. It lists the active texts with
// their strings, the active buttons with whether they can be pressed, the visible "new" badges, the
// overlays shown over the game (sub-canvases such as the sunshine of skill 0), the gauges not full, and
// the rain drops falling.
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// Renders the running game as plain text. Show walks the UI hierarchy under the chosen roots,
    /// and for a whole-screen request it adds the camera's view and a field list of game
    /// components. Each line names objects by their EngineHost path and gives world positions
    /// formatted by N and At.
    /// </summary>
    public static class ScreenText
    {
        /// <summary>
        /// A null path lists every root and adds the view and field sections. A path limits the
        /// walk to that one object and its children, without those sections. An unknown path
        /// returns a message instead of a listing.
        /// </summary>
        public static string Show(string path)
        {
            var sb = new StringBuilder();
            // A negative index means no active scene, and the scene name then prints as "-". The
            // time is EngineHost's clock, not the wall clock.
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
            if (path == null) View(sb);
            if (path == null) Field(sb);
            // TrimEnd drops the newline left by the last AppendLine, so the result ends on its
            // last line.
            return sb.ToString().TrimEnd();
        }

        /// <summary>The part of the world on screen: the main camera's centre, size and view rectangle.</summary>
        static void View(StringBuilder sb)
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 p = cam.transform.position;
            // orthographicSize is half the view height, and the half width is that times aspect.
            // With size 5 and aspect 1.5, a camera at (0, 0) sees x -7.5..7.5 and y -5.0..5.0.
            float h = cam.orthographicSize, w = h * cam.aspect;
            sb.AppendLine("view: camera at " + At(cam.transform) + ", size " + N(h) + ", sees x " + N(p.x - w) + ".." + N(p.x + w) + ", y " + N(p.y - h) + ".." + N(p.y + h));
        }

        /// <summary>
        /// One decimal in the invariant culture, so 2.5 prints as "2.5" in every locale.
        /// </summary>
        static string N(float v) { return v.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture); }

        /// <summary>What stands on the island: creatures, eggs, objects and nests, with their positions.</summary>
        static void Field(StringBuilder sb)
        {
            // Lines are collected first so that the "field:" header appears only when something
            // was found.
            var lines = new System.Collections.Generic.List<string>();
            foreach (GameObject root in EngineHost.Roots.ToArray())
            {
                // GetComponentsInChildren without includeInactive returns components on active
                // objects only, so hidden creatures, eggs and objects are not listed.
                foreach (P_Live live in root.GetComponentsInChildren<P_Live>())
                    lines.Add(live.liveType.ToString().ToLower() + " " + live.liveIndex + Look(live.spriteRenderer) + " at " + At(live.transform) + Marks(live));
                foreach (O_CoinObject drop in root.GetComponentsInChildren<O_CoinObject>())
                    lines.Add((drop.isHeart ? "heart " : "gem ") + drop.coinText.text + " at " + At(drop.transform));
                foreach (P_Object obj in root.GetComponentsInChildren<P_Object>())
                {
                    // A nest is also a P_Object, so each object is listed once and nests get their
                    // egg state added.
                    string what = obj is O_Nest nest ? "nest (object " + obj.objectIndex + ")" + Egg(nest) : "object " + obj.objectIndex;
                    if (obj.direction != 0) what += " turned " + obj.direction;
                    if (obj.overlapObject > 0) what += " overlapping another";
                    if (!obj.isOnProperLayer) what += " off its ground";
                    if (obj.spriteRenderer.Length > 0) what += Look(obj.spriteRenderer[0]);
                    lines.Add(what + " at " + At(obj.transform));
                }
                foreach (O_MainTree tree in root.GetComponentsInChildren<O_MainTree>())
                    foreach (SpriteRenderer r in tree.homeTreeImageSet.GetComponentsInChildren<SpriteRenderer>().Take(1))
                        lines.Add("home tree" + Look(r) + " at " + At(tree.transform));
                int rain = root.GetComponentsInChildren<O_Rain>().Length;
                if (rain > 0) lines.Add("rain: " + rain + " drops falling");
                foreach (O_GoldFruitManager gold in root.GetComponentsInChildren<O_GoldFruitManager>())
                    if (gold.goldFruit != null && gold.goldFruit.activeInHierarchy) lines.Add("gold apple at " + At(gold.goldFruit.transform));
            }
            if (lines.Count == 0) return;
            sb.AppendLine("field:");
            foreach (string line in lines) sb.AppendLine("  " + line);
        }

        /// <summary>What hangs over a creature: the follow icon (it walks to a liked object) and an emotion bubble.</summary>
        static string Marks(P_Live live)
        {
            string marks = "";
            // activeInHierarchy is used so that an icon under a hidden parent counts as hidden.
            if (live.followIcon != null && live.followIcon.gameObject.activeInHierarchy) marks += ", follow icon";
            O_EmotionBubble bubble = live.emotionBubble != null ? live.emotionBubble.GetComponent<O_EmotionBubble>() : null;
            if (bubble != null && bubble.gameObject.activeInHierarchy)
                foreach (GameObject emotion in bubble.emotionList)
                    if (emotion != null && emotion.activeSelf) marks += ", bubble " + emotion.name;
            return marks;
        }

        static string Egg(O_Nest nest)
        {
            // A negative activeEggIndex marks a nest with no egg.
            if (nest.activeEggIndex < 0) return ", empty";
            // The remaining time is rounded up, so 2.1 s left shows "3 s". Zero or less shows
            // "ready to hatch".
            double left = (nest.hatchEggTime - UnbiasedTime.Instance.Now()).TotalSeconds;
            return ", egg " + nest.activeEggIndex + (left > 0 ? " hatches in " + (int)System.Math.Ceiling(left) + " s" : " ready to hatch");
        }

        /// <summary>How a picture looks: tinted red (an invalid placement) or faded (edit mode, objects off).</summary>
        static string Look(SpriteRenderer r)
        {
            if (r == null) return "";
            // Red means the red channel beats green by more than 0.4. For example, (1, 0.5, 0.5)
            // gives 0.5, so it counts as red. Alpha below 0.5 adds "faded", and both words can
            // appear together.
            return (r.color.r - r.color.g > 0.4f ? " red" : "") + (r.color.a < 0.5f ? " faded" : "");
        }

        static string At(Transform t) { return "(" + N(t.position.x) + ", " + N(t.position.y) + ")"; }

        static void Walk(Transform t, StringBuilder sb)
        {
            // An inactive object or a disabled canvas ends the walk for its whole subtree.
            if (!t.gameObject.activeSelf) return;
            Canvas canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return;
            // Only nested canvases, those with a parent, are reported as overlays; a root canvas
            // is not.
            if (canvas != null && t.parent != null) sb.AppendLine("  overlay " + EngineHost.PathOf(t));
            Image gauge = t.GetComponent<Image>();
            // An enabled Image with fillAmount under 1 counts as a gauge. The percent is rounded
            // up and negatives are clamped to 0, so 0.254 shows as 26%.
            if (gauge != null && gauge.enabled && gauge.fillAmount < 1f)
                sb.AppendLine("  gauge  " + EngineHost.PathOf(t) + ": " + (int)System.Math.Ceiling(System.Math.Max(0f, gauge.fillAmount) * 100f) + "%");
            Text text = t.GetComponent<Text>();
            // Empty texts and nearly transparent ones (alpha 0.01 or less) are skipped. Newlines
            // are escaped so that each text stays on one line.
            if (text != null && text.enabled && text.text.Length > 0 && text.color.a > 0.01f)
                sb.AppendLine("  text   " + EngineHost.PathOf(t) + ": \"" + text.text.Replace("\n", "\\n") + "\"");
            // A badge is an object named exactly "New" whose Image has a nonzero alpha.
            Image badge = t.name == "New" ? t.GetComponent<Image>() : null;
            if (badge != null && badge.color.a > 0)
                sb.AppendLine("  badge  " + EngineHost.PathOf(t));
            if (t.GetComponent<O_FingerDrag>() != null)
                sb.AppendLine("  finger " + EngineHost.PathOf(t) + " (a drag hint, now at " + At(t) + ")");
            Button button = t.GetComponent<Button>();
            if (button != null && button.enabled)
                sb.AppendLine("  button " + EngineHost.PathOf(t) + (button.interactable ? "" : " (cannot be pressed)"));
            // Children are visited depth-first in sibling order; Cast is needed because Transform
            // enumerates its children untyped.
            foreach (Transform child in t.Cast<Transform>()) Walk(child, sb);
        }
    }
}
