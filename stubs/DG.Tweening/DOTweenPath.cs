// Stand-in for DOTween Pro's DOTweenPath component: moves its object through its waypoints over its
// duration at a steady speed (straight segments) and then fires its onComplete event, which the scene
// wires in the inspector (here the host: path.onComplete.AddPersistentListener(fishEgg, "DoFisnish")).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        // what the scene sets
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        /// <summary>Waypoints in world space; when isRelative, offsets from where the object is when the path starts.</summary>
        public List<Vector3> wps = new List<Vector3>();
        public bool isRelative;
        public UnityEvent onComplete = new UnityEvent();

        /// <summary>The path tween: made on Awake, paused until DORestart; kept after it completes.</summary>
        [System.NonSerialized] public Tween tween;

        void Awake()
        {
            if (tween == null) { tween = Build(); tween.Pause(); }
        }

        /// <summary>Plays the path from the start, from where the object stands now.</summary>
        public void DORestart()
        {
            if (tween == null || tween.killed) tween = Build();
            tween.Restart();
        }

        Tween Build()
        {
            Transform target = transform;
            var t = new Tween(target, duration, () =>
            {
                var points = new List<Vector3> { target.position };
                foreach (Vector3 wp in wps) points.Add(isRelative ? points[0] + wp : wp);
                return p => target.position = PointAt(points, p);
            });
            t.SetEase(easeType);
            t.autoKill = false;
            t.onComplete = () => onComplete.Invoke();
            return t;
        }

        // the point at fraction p of the path's length
        static Vector3 PointAt(List<Vector3> points, float p)
        {
            float total = 0f;
            for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
            if (total <= 0f) return points[points.Count - 1];
            float d = Mathf.Clamp01(p) * total;
            for (int i = 1; i < points.Count; i++)
            {
                float len = Vector3.Distance(points[i - 1], points[i]);
                if (d <= len && len > 0f) return Vector3.LerpUnclamped(points[i - 1], points[i], d / len);
                d -= len;
            }
            return points[points.Count - 1];
        }
    }
}
