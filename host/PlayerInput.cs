// Part of the start: the player's hand. A click presses the UI object at a path as Unity's EventSystem
// would (pointer down, up, click to its handlers, then the Button's onClick); refused when the object is
// inactive, hidden by a switched-off Canvas, or its Button cannot be pressed.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    public class PlayerInput
    {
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

        public string Touch(Vector2 world) { return "touch is not wired yet"; }
        public string Drag(Vector2 from, Vector2 to, Session session) { return "drag is not wired yet"; }
    }
}
