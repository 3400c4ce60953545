// Stand-in for Lean Touch's LeanCameraMove, LeanCameraZoom and LeanScreenDepth, with the members this game
// added to the first two: isPossibleExecute (both), LeanCameraMove.SetCameraPosCalculate() and
// LeanCameraZoom.SetZoomVar(float). Both sit on the orthographic main camera and read LeanTouch.Fingers in
// LateUpdate.
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lean.Touch
{
    /// <summary>Drags the camera with the fingers (the world stays under them) and keeps its view in the range.</summary>
    public class LeanCameraMove : MonoBehaviour
    {
        /// <summary>Pans only while true (the game's touch panel sets it on a press of empty ground, clears it on release).</summary>
        public bool isPossibleExecute;

        /// <summary>The allowed area (scene data, read live): the corners of a world rectangle that the camera's
        /// view is kept inside. When the view is wider or taller than the rectangle it is centred on it.</summary>
        public Transform RangeTopLeft;
        public Transform RangeBottomRight;

        Camera cam;

        Camera Cam { get { if (cam == null) cam = GetComponent<Camera>() ?? Camera.main; return cam; } }

        void LateUpdate()
        {
            if (!isPossibleExecute || LeanTouch.Fingers.Count == 0 || Cam == null) return;
            Vector2 last = Vector2.zero, now = Vector2.zero;
            foreach (LeanFinger f in LeanTouch.Fingers) { last += f.LastScreenPosition; now += f.ScreenPosition; }
            last /= LeanTouch.Fingers.Count;
            now /= LeanTouch.Fingers.Count;
            if (last == now) return;
            Vector3 worldDelta = Cam.ScreenToWorldPoint(now) - Cam.ScreenToWorldPoint(last);
            transform.position -= new Vector3(worldDelta.x, worldDelta.y, 0f);
            SetCameraPosCalculate();
        }

        /// <summary>Moves the camera back so its view lies inside the range. True when it had to move
        /// (the game repeats the call until it returns false).</summary>
        public bool SetCameraPosCalculate()
        {
            if (RangeTopLeft == null || RangeBottomRight == null || Cam == null) return false;
            float halfHeight = Cam.orthographicSize, halfWidth = halfHeight * Cam.aspect;
            Vector3 topLeft = RangeTopLeft.position, bottomRight = RangeBottomRight.position;
            Vector3 p = transform.position;
            float x = Keep(p.x, topLeft.x + halfWidth, bottomRight.x - halfWidth);
            float y = Keep(p.y, bottomRight.y + halfHeight, topLeft.y - halfHeight);
            if (Mathf.Abs(x - p.x) < 1e-4f && Mathf.Abs(y - p.y) < 1e-4f) return false;
            transform.position = new Vector3(x, y, p.z);
            return true;
        }

        static float Keep(float v, float min, float max) { return min > max ? (min + max) * 0.5f : Mathf.Clamp(v, min, max); }
    }

    /// <summary>Two fingers pinching change the camera's orthographic size between ZoomMin and ZoomMax.</summary>
    public class LeanCameraZoom : MonoBehaviour
    {
        public bool isPossibleExecute = true;
        public float ZoomMin = 5f;
        /// <summary>The whole view; SetZoomVar(-1) raises it to the camera's size after a level-up.</summary>
        public float ZoomMax = 11f;
        /// <summary>Fired when a pinch begins (the scene wires UI_InGameTouchPanel.CameraZoomStart here).</summary>
        public UnityEvent OnZoomStart = new UnityEvent();

        float zoom = -1f;
        bool pinching;
        Camera cam;

        Camera Cam { get { if (cam == null) cam = GetComponent<Camera>() ?? Camera.main; return cam; } }

        void Start() { if (zoom < 0f && Cam != null) zoom = Cam.orthographicSize; }

        void LateUpdate()
        {
            if (!isPossibleExecute || LeanTouch.Fingers.Count < 2 || Cam == null) { pinching = false; return; }
            if (!pinching) { pinching = true; OnZoomStart.Invoke(); }
            float lastSpread = Spread(true), nowSpread = Spread(false);
            if (lastSpread <= 0f || nowSpread <= 0f || lastSpread == nowSpread) return;
            if (zoom < 0f) zoom = Cam.orthographicSize;
            zoom = Mathf.Clamp(zoom * lastSpread / nowSpread, ZoomMin, ZoomMax);
            Cam.orthographicSize = zoom;
            GetComponent<LeanCameraMove>()?.SetCameraPosCalculate();
        }

        /// <summary>Mean distance of the fingers from their centre, now or the frame before.</summary>
        static float Spread(bool last)
        {
            Vector2 centre = Vector2.zero;
            foreach (LeanFinger f in LeanTouch.Fingers) centre += last ? f.LastScreenPosition : f.ScreenPosition;
            centre /= LeanTouch.Fingers.Count;
            float sum = 0f;
            foreach (LeanFinger f in LeanTouch.Fingers) sum += Vector2.Distance(centre, last ? f.LastScreenPosition : f.ScreenPosition);
            return sum / LeanTouch.Fingers.Count;
        }

        /// <summary>Syncs the zoom with a size the game gave the camera itself (tweens), so the next pinch
        /// starts there. -1: the camera's size is the new whole view (after the home tree levelled up and the
        /// camera zoomed out to it): it becomes the current zoom and ZoomMax.</summary>
        public void SetZoomVar(float size)
        {
            if (size < 0f)
            {
                if (Cam == null) return;
                size = Cam.orthographicSize;
                ZoomMax = size;
            }
            zoom = size;
        }
    }

    /// <summary>Turns a screen point into a world point at a fixed distance in front of the camera.</summary>
    [Serializable]
    public struct LeanScreenDepth
    {
        /// <summary>World distance from the camera along its view (0: in the camera's own plane).</summary>
        public float Distance;

        public Vector3 Convert(Vector2 screenPoint, Camera camera = null, GameObject gameObject = null)
        {
            if (camera == null) camera = Camera.main;
            if (camera == null) return Vector3.zero;
            return camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, Distance));
        }
    }
}
