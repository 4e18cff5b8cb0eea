// Stand-in for DOTween (DG.Tweening): tween types, delegates, enums and the per-frame stepping of one tween.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Only these four eases exist here, while DOTween offers many more, such as the Sine, Elastic
    /// and Back families.
    /// </summary>
    public enum Ease { Linear, OutQuad, OutCubic, OutBounce }
    /// <summary>
    /// PathTweener has no path type and always moves along straight segments, whereas DOTween's
    /// CatmullRom paths curve through the waypoints.
    /// </summary>
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, TopDown2D }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayDone, pos; // pos: time inside the current loop
        internal int loops = 1, done;                  // done: completed loops
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, started, completed, killed, autoKill = true;
        internal TweenCallback onComplete, onStep;
        internal TweenCallback<int> onWaypoint;

        internal Tween() { DOTween.all.Add(this); }

        internal abstract void Startup();
        internal abstract void Apply(float x); // x: eased progress of the current loop

        internal static float Eval(Ease e, float x)
        {
            switch (e)
            {
                case Ease.Linear: return x;
                case Ease.OutCubic: x = 1 - x; return 1 - x * x * x;
                case Ease.OutBounce:
                    if (x < 1 / 2.75f) return 7.5625f * x * x;
                    if (x < 2 / 2.75f) { x -= 1.5f / 2.75f; return 7.5625f * x * x + 0.75f; }
                    if (x < 2.5f / 2.75f) { x -= 2.25f / 2.75f; return 7.5625f * x * x + 0.9375f; }
                    x -= 2.625f / 2.75f; return 7.5625f * x * x + 0.984375f;
                default: return x * (2 - x);
            }
        }

        const float Eps = 1e-4f; // float sums of the frame step reach a whole duration on time
        bool Dead { get { return target is UnityEngine.Object o && o == null; } }
        void ApplyAt(float p) { Apply(duration > 0 ? Eval(ease, Math.Min(p / duration, 1f)) : 1f); }
        void EnsureStarted() { if (!started) { started = true; Startup(); } }

        internal void Step(float dt)
        {
            if (!playing || completed || killed) return;
            if (Dead) { killed = true; return; }
            if (delayDone < delay)
            {
                delayDone += dt;
                if (delayDone < delay - Eps) return;
                dt = Math.Max(0, delayDone - delay); delayDone = delay;
            }
            EnsureStarted();
            pos += dt;
            while (pos >= duration - Eps)
            {
                if (loops >= 0 && done >= loops - 1) { Finish(); return; }
                ApplyAt(duration);
                pos = duration > 0 ? Math.Max(0, pos - duration) : 0;
                done++;
                onStep?.Invoke();
                if (killed || !playing || duration <= 0) return;
            }
            ApplyAt(pos);
        }

        internal void Finish()
        {
            EnsureStarted();
            done = loops - 1; pos = duration; delayDone = delay;
            ApplyAt(duration);
            completed = true; playing = false;
            if (autoKill) killed = true;
            onStep?.Invoke();
            onComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete && loops >= 0 && !completed && !Dead) Finish();
            killed = true;
        }

        internal void Goto(float to, bool andPlay)
        {
            if (killed) return;
            if (to < 0) to = 0;
            EnsureStarted();
            delayDone = delay;
            if (loops >= 0 && to >= duration * loops) { if (!completed) Finish(); return; }
            done = duration > 0 ? (int)(to / duration) : 0;
            pos = to - done * duration;
            completed = false;
            ApplyAt(pos);
            playing = andPlay;
        }

        internal void Rewind(bool play)
        {
            if (killed) return;
            pos = 0; done = 0; delayDone = 0; completed = false;
            Rewound();
            playing = play;
        }

        internal virtual void Rewound() { if (started) ApplyAt(0); }

        internal float Elapsed(bool includeLoops) { return includeLoops ? done * duration + pos : pos; }
        internal float Duration(bool includeLoops)
        {
            if (!includeLoops) return duration;
            return loops < 0 ? float.PositiveInfinity : duration * loops;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { }
    }

    // A tween whose start values are read by `startup` when it starts; it returns the setter for a progress.
    sealed class ValueTweener : Tweener
    {
        readonly Func<Action<float>> startup;
        Action<float> set;
        internal ValueTweener(object target, float duration, Func<Action<float>> startup)
        { this.target = target; this.duration = duration; this.startup = startup; }
        internal override void Startup() { set = startup(); }
        internal override void Apply(float x) { set(x); }
    }

    // Straight segments through the waypoints at constant speed; waypoint 0 is the start position.
    sealed class PathTweener : Tweener
    {
        readonly Transform tr;
        readonly Vector3[] wps;
        readonly bool alwaysPrepend;
        Vector3[] full;
        float[] cum;
        int lastWp = -1, seenLoop;

        internal PathTweener(Transform tr, Vector3[] wps, float duration, bool alwaysPrepend)
        { target = tr; this.tr = tr; this.wps = wps ?? new Vector3[0]; this.duration = duration; this.alwaysPrepend = alwaysPrepend; }

        internal override void Startup()
        {
            Vector3 s = tr.position;
            bool skip = !alwaysPrepend && wps.Length > 0 && Vector3.Distance(s, wps[0]) < 0.001f;
            full = new Vector3[wps.Length + (skip ? 0 : 1)];
            if (!skip) full[0] = s;
            Array.Copy(wps, 0, full, skip ? 0 : 1, wps.Length);
            cum = new float[full.Length];
            for (int i = 1; i < full.Length; i++) cum[i] = cum[i - 1] + Vector3.Distance(full[i - 1], full[i]);
        }

        internal override void Apply(float x)
        {
            if (full.Length == 0) return;
            if (done != seenLoop) { seenLoop = done; lastWp = -1; }
            float total = cum[cum.Length - 1], d = x * total;
            int k = 0;
            while (k + 1 < full.Length && cum[k + 1] <= d + 1e-5f) k++;
            if (k + 1 < full.Length && cum[k + 1] > cum[k])
                tr.position = full[k] + (full[k + 1] - full[k]) * ((d - cum[k]) / (cum[k + 1] - cum[k]));
            else tr.position = full[k];
            if (k < lastWp) lastWp = k;
            while (lastWp < k && !killed) { lastWp++; onWaypoint?.Invoke(lastWp); }
        }

        internal override void Rewound()
        {
            lastWp = -1; seenLoop = 0;
            if (started) base.Rewound(); else onWaypoint?.Invoke(0);
        }
    }
}
