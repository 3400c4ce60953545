// Part of the start: the player's hand. A click presses the UI object at a path as Unity's EventSystem
// would (pointer down, up, click to its handlers, then the Button's onClick); refused when the object is
// inactive, hidden by a switched-off Canvas, or its Button cannot be pressed. A touch or drag is a finger
// on the world (a pinch two fingers): the mouse and Lean Touch see it, and the full-screen touch panel gets the pointer events
// unless an open popup covers the field or the game has switched the panel's raycast off.
using System.Reflection;
using Lean.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    public class PlayerInput
    {
        const float DragSeconds = 0.5f;

        public string Click(string path)
        {
            GameObject go = EngineHost.Find(path);
            if (go == null) return "no such object: " + path;
            if (!go.activeInHierarchy || Hidden(go.transform)) return "not on screen: " + path;
            Button button = go.GetComponent<Button>();
            if (button != null && (!button.interactable || !button.enabled)) return "cannot be pressed: " + path;
            var data = new PointerEventData();
            data.position = go.transform.position;
            data.pressPosition = data.position;
            data.pointerPress = go;
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
            if (button != null) button.onClick.Invoke();
            return null;
        }

        public static bool Hidden(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && !c.enabled) return true;
            }
            return false;
        }

        /// <summary>A tap on the world point: down one frame, up the next.</summary>
        public string Touch(Vector2 world, Session session)
        {
            string covered = Covered();
            if (covered != null) return covered;
            Vector2 screen = ToScreen(world);
            Press(screen);
            session.Frame();
            Lift(screen);
            session.Frame();
            return null;
        }

        /// <summary>A finger put down on one world point, moved to another over half a second, and lifted.</summary>
        public string Drag(Vector2 from, Vector2 to, Session session)
        {
            string covered = Covered();
            if (covered != null) return covered;
            Vector2 start = ToScreen(from);
            Vector2 end = ToScreen(to);
            UI_InGameTouchPanel panel = Press(start);
            session.Frame();
            int steps = Mathf.Max(2, (int)(DragSeconds * Session.FrameRate));
            Vector2 last = start;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(start, end, (float)i / steps);
                Input.SetMouse(p, true);
                LeanTouch.SetFinger(0, p, true);
                if (panel != null && Reachable(panel)) panel.OnDrag(new PointerEventData { position = p, delta = p - last, pressPosition = start });
                last = p;
                session.Frame();
            }
            Lift(end);
            session.Frame();
            return null;
        }

        /// <summary>Two fingers on the world, either side of a point (left and right of it, <paramref name="from"/>
        /// world units apart), moved over half a second until they are <paramref name="to"/> apart, and lifted:
        /// spreading them zooms in, pinching them together zooms out. Each finger presses the touch panel.</summary>
        public string Pinch(Vector2 centre, float from, float to, Session session)
        {
            string covered = Covered();
            if (covered != null) return covered;
            Vector2 c = ToScreen(centre);
            float scale = Mathf.Abs(ToScreen(centre + Vector2.right).x - c.x);
            Vector2 half0 = new Vector2(from * scale * 0.5f, 0f), half1 = new Vector2(to * scale * 0.5f, 0f);
            UI_InGameTouchPanel panel = Press(c - half0);
            LeanTouch.SetFinger(1, c + half0, true);
            if (panel != null && Reachable(panel)) panel.OnPointerDown(new PointerEventData { position = c + half0, pressPosition = c + half0 });
            session.Frame();
            int steps = Mathf.Max(2, (int)(DragSeconds * Session.FrameRate));
            Vector2 a = c - half0, b = c + half0;
            for (int i = 1; i <= steps; i++)
            {
                Vector2 half = Vector2.Lerp(half0, half1, (float)i / steps);
                Vector2 last = a;
                a = c - half; b = c + half;
                Input.SetMouse(a, true);
                LeanTouch.SetFinger(0, a, true);
                LeanTouch.SetFinger(1, b, true);
                if (panel != null && Reachable(panel)) panel.OnDrag(new PointerEventData { position = a, delta = a - last, pressPosition = c - half0 });
                session.Frame();
            }
            Lift(a);
            LeanTouch.SetFinger(1, b, false);
            session.Frame();
            return null;
        }

        UI_InGameTouchPanel Press(Vector2 screen)
        {
            Input.SetMouse(screen, true);
            LeanTouch.SetFinger(0, screen, true);
            UI_InGameTouchPanel panel = GameScene.Last?.touchPanel;
            if (panel == null || !Reachable(panel)) return null;
            panel.OnPointerDown(new PointerEventData { position = screen, pressPosition = screen });
            return panel;
        }

        static void Lift(Vector2 screen)
        {
            Input.SetMouse(screen, false);
            LeanTouch.SetFinger(0, screen, false);
        }

        static bool Reachable(UI_InGameTouchPanel panel)
        {
            Image image = panel.GetComponent<Image>();
            return panel.gameObject.activeInHierarchy && !Hidden(panel.transform) && (image == null || (image.enabled && image.raycastTarget));
        }

        static Vector2 ToScreen(Vector2 world)
        {
            Camera cam = Camera.main;
            return cam == null ? world : (Vector2)cam.WorldToScreenPoint(world);
        }

        /// <summary>An open popup of the game's UI lies over the field and takes the touch.</summary>
        static string Covered()
        {
            UI_InGameUIManager ui = GameScene.Last?.uiManager;
            if (ui == null) return EngineHost.ActiveSceneIndex == 2 ? null : "the field is not on screen";
            foreach (FieldInfo f in typeof(UI_InGameUIManager).GetFields())
                if (f.FieldType == typeof(GameObject) && f.Name.EndsWith("Panel") && f.Name != "tutorialPanel"
                    && f.GetValue(ui) is GameObject panel && panel != null && panel.activeInHierarchy && !Hidden(panel.transform))
                    return "a popup covers the field: " + EngineHost.PathOf(panel.transform);
            return null;
        }
    }
}
