// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and its UI/Audio modules):
// the DO* calls the game makes on Transform, Camera, SpriteRenderer, UI Graphic and AudioSource, and
// DOKill on any component. Each tween reads its start value on its first update.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Kills the tweens whose target is this component (completing them first if asked).</summary>
        public static int DOKill(this Component target, bool complete = false) { return TweenRunner.Kill(target, complete); }

        // ---- Transform ----
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return Move(target, false, endValue, Vector3.one, duration); }
        /// <summary>
        /// The snapping argument is ignored in this stub, here and in the other move overloads and
        /// in DOJump, unlike DOTween, which rounds the tweened values to whole numbers when
        /// snapping is true.
        /// </summary>
        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, false, new Vector3(0, endValue, 0), Vector3.up, duration); }
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) { return Move(target, true, endValue, Vector3.one, duration); }
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, true, new Vector3(endValue, 0, 0), new Vector3(1, 0, 0), duration); }
        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) { return Move(target, true, new Vector3(0, endValue, 0), Vector3.up, duration); }

        /// <summary>Moves the position (or the local position) to endValue on the axes that axes marks with 1.</summary>
        static Tween Move(Transform target, bool local, Vector3 endValue, Vector3 axes, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Vector3 from = local ? target.localPosition : target.position;
                return t =>
                {
                    Vector3 p = local ? target.localPosition : target.position, to = Vector3.LerpUnclamped(from, endValue, t);
                    p = new Vector3(axes.x > 0 ? to.x : p.x, axes.y > 0 ? to.y : p.y, axes.z > 0 ? to.z : p.z);
                    if (local) target.localPosition = p; else target.position = p;
                };
            });
        }

        /// <summary>Jumps numJumps times (height jumpPower) while moving to endValue.</summary>
        public static Tween DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            return new Tween(target, duration, () =>
            {
                Vector3 from = target.position;
                return t =>
                {
                    Vector3 p = Vector3.LerpUnclamped(from, endValue, t);
                    float s = Mathf.Clamp01(t) * numJumps;
                    s -= (float)Math.Floor(s);          // position within the current jump
                    p.y += jumpPower * 4f * s * (1f - s);  // up and back down: a parabola per jump
                    target.position = p;
                };
            });
        }

        /// <summary>Shakes the local position by random offsets within strength that fade out, back to the start.</summary>
        public static Tween DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                float decay = (float)(n - i) / n;
                offsets[i] = new Vector3(UnityEngine.Random.Range(-1f, 1f) * strength.x, UnityEngine.Random.Range(-1f, 1f) * strength.y, UnityEngine.Random.Range(-1f, 1f) * strength.z) * decay;
            }
            return new Tween(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return t => target.localPosition = from + AlongOffsets(offsets, t);
            }).SetEase(Ease.Linear);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var end = new Vector3(endValue, endValue, endValue);
            return new Tween(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = Vector3.LerpUnclamped(from, end, t);
            });
        }

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.localScale.x;
                return t => { Vector3 s = target.localScale; s.x = Lerp(from, endValue, t); target.localScale = s; };
            });
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.localScale.y;
                return t => { Vector3 s = target.localScale; s.y = Lerp(from, endValue, t); target.localScale = s; };
            });
        }

        /// <summary>Punches the local scale: it swings by punch, alternating and shrinking, back to the start.</summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[n];
            for (int i = 0; i < n - 1; i++)
            {
                float decay = (float)(n - i) / n;
                offsets[i] = i % 2 == 0 ? punch * decay : punch * (-elasticity * decay);
            }
            return new Tween(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = from + AlongOffsets(offsets, t);
            });
        }

        /// <summary>Rotates to the given world euler angles, each axis the short way round.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Vector3 from = target.eulerAngles;
                var change = new Vector3(Shortest(endValue.x - from.x), Shortest(endValue.y - from.y), Shortest(endValue.z - from.z));
                return t => target.rotation = Quaternion.Euler(from + change * t);
            });
        }

        // ---- Camera, renderers, UI, audio ----
        public static Tween DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.orthographicSize;
                return t => target.orthographicSize = Lerp(from, endValue, t);
            });
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Tint(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tint(target, () => target.color, c => target.color = c, endValue, duration);
        }

        static Tween Fade(Component target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = get().a;
                return t => { Color c = get(); c.a = Lerp(from, endValue, t); set(c); };
            });
        }

        static Tween Tint(Component target, Func<Color> get, Action<Color> set, Color endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Color from = get();
                return t => set(LerpColor(from, endValue, t));
            });
        }

        /// <summary>Fades the volume.</summary>
        public static Tween DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.volume;
                return t => target.volume = Lerp(from, endValue, t);
            });
        }

        // ---- helpers ----
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        static float Shortest(float degrees)
        {
            degrees %= 360f;
            if (degrees > 180f) degrees -= 360f;
            else if (degrees < -180f) degrees += 360f;
            return degrees;
        }

        // the offset at t along zero -> offsets[0] -> ... -> offsets[n-1] (zero), equal time per segment
        static Vector3 AlongOffsets(Vector3[] offsets, float t)
        {
            float x = Mathf.Clamp01(t) * offsets.Length;
            int i = Math.Min((int)x, offsets.Length - 1);
            Vector3 a = i == 0 ? Vector3.zero : offsets[i - 1];
            return Vector3.LerpUnclamped(a, offsets[i], x - i);
        }
    }
}
