// Stand-in for DOTween (DG.Tweening): shortcut, settings and control extensions.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 L(Vector3 a, Vector3 b, float x) { return a + (b - a) * x; }

        static Tweener Make(object target, float duration, Func<Action<float>> startup)
        {
            return new ValueTweener(target, duration, startup);
        }

        /// <summary>
        /// The snapping argument is ignored here, unlike DOTween, which rounds the moved values to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => { Vector3 s = target.position; return x => target.position = L(s, endValue, x); });
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () =>
            {
                float s = target.position.y;
                return x => { Vector3 p = target.position; p.y = s + (endValue - s) * x; target.position = p; };
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => { Vector3 s = target.localPosition; return x => target.localPosition = L(s, endValue, x); });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, duration, () => { Vector3 s = target.localScale; return x => target.localScale = L(s, endValue, x); });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Make(target, duration, () =>
            {
                Quaternion s = target.rotation, e = Quaternion.Euler(endValue);
                return x => target.rotation = Quaternion.Slerp(s, e, x);
            });
        }

        // Deterministic shake: `vibrato` sine cycles per loop of amplitude `strength`, fading to 0 if fadeOut.
        static Vector3 Shake(Vector3 strength, int vibrato, bool fadeOut, float x)
        {
            float k = (float)Math.Sin(2 * Math.PI * Math.Max(1, vibrato) * x) * (fadeOut ? 1 - x : 1);
            return strength * k;
        }

        /// <summary>
        /// The randomness argument is ignored here, and the shake is a fixed sine. DOTween shakes
        /// in random directions.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return Make(target, duration, () => { Vector3 s = target.localPosition; return x => target.localPosition = s + Shake(strength, vibrato, fadeOut, x); });
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Make(target, duration, () => { Vector3 s = target.eulerAngles; return x => target.rotation = Quaternion.Euler(s + Shake(strength, vibrato, fadeOut, x)); });
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Make(target, duration, () => { Vector3 s = target.localScale; return x => target.localScale = s + Shake(strength, vibrato, fadeOut, x); });
        }

        /// <summary>
        /// Every point is reached in a straight line here, whatever pathType, pathMode or
        /// resolution is given. In DOTween, PathType.CatmullRom gives a curved path.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return new PathTweener(target, (Vector3[])path.Clone(), duration, false);
        }

        // Relative and additive: each update adds the change of progress times byValue.
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Make(target, duration, () => { float last = 0; return x => { target.localPosition = target.localPosition + byValue * (x - last); last = x; }; });
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
        public static int DOPause(this Component target) { return DOTween.Pause(target); }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new ValueTweener(target, duration, () =>
            {
                float s = target.color.a;
                return x => { Color c = target.color; c.a = s + (endValue - s) * x; target.color = c; };
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        static bool Live(Tween t) { return t != null && !t.killed; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (Live(t)) t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (Live(t)) t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (Live(t)) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.onComplete = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { if (Live(t)) t.onStep = action; return t; }
        public static T OnWaypointChange<T>(this T t, TweenCallback<int> action) where T : Tween { if (Live(t)) t.onWaypoint = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Goto(this Tween t, float to, bool andPlay = false) { if (t != null) t.Goto(to, andPlay); }
        public static void Kill(this Tween t, bool complete = false) { if (t != null) t.Kill(complete); }
        public static T Pause<T>(this T t) where T : Tween { if (t != null && !t.killed) t.playing = false; return t; }
        public static float Elapsed(this Tween t, bool includeLoops = true) { return t == null || t.killed ? 0 : t.Elapsed(includeLoops); }
        public static float Duration(this Tween t, bool includeLoops = true) { return t == null || t.killed ? 0 : t.Duration(includeLoops); }
    }
}
