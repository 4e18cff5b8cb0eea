// Stand-in for DOTween (DG.Tweening): the DOTween static class and the once-a-frame update of all tweens.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> all = new List<Tween>();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new ValueTweener(null, duration, () => x => setter(startValue + (endValue - startValue) * x));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return ForTarget(targetOrId, t => t.Kill(complete));
        }

        public static int KillAll(bool complete = false)
        {
            return ForTarget(null, t => t.Kill(complete));
        }

        public static int Pause(object targetOrId) { return ForTarget(targetOrId, t => t.playing = false); }
        public static int Play(object targetOrId) { return ForTarget(targetOrId, t => t.playing = true); }
        public static int PauseAll() { return ForTarget(null, t => t.playing = false); }

        // Acts on the live tweens whose target is `target` (by reference), or on all of them when target is null.
        static int ForTarget(object target, Action<Tween> act)
        {
            int n = 0;
            foreach (Tween t in all.ToArray())
            {
                if (t.killed || (target != null && !ReferenceEquals(t.target, target))) continue;
                act(t); n++;
            }
            return n;
        }

        // Called by the engine once per frame, after scripts; tweens created during it first update next frame.
        internal static void Update()
        {
            float dt = Time.deltaTime;
            foreach (Tween t in all.ToArray())
            {
                if (t.killed) continue;
                try { t.Step(dt); }
                catch (Exception e) { Debug.LogWarning("DOTween: tween error, killed: " + e); t.killed = true; }
            }
            all.RemoveAll(t => t.killed);
        }
    }
}
