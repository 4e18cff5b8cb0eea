// Stand-in for iTween: MoveTo/ScaleTo with the Hash keys "x", "y", "time", "easetype", run by the DOTween stand-in.
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Tween tween;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // World position x/y (z kept); a new MoveTo on the object replaces its running move.
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

    // localScale x/y (z kept).
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

    void Stop() { kind = null; tween.Kill(); Destroy(this); }

    static float Get(Hashtable a, string key, float fallback) { return a.ContainsKey(key) ? Convert.ToSingle(a[key]) : fallback; }

    static void Launch(GameObject go, Hashtable args, string kind)
    {
        foreach (iTween old in go.GetComponents<iTween>())
            if (old.kind == kind) old.Stop();
        iTween it = go.AddComponent<iTween>();
        it.kind = kind;
        Transform tr = go.transform;
        bool move = kind == "move";
        it.tween = new ValueTweener(it, Get(args, "time", 1), () =>
        {
            Vector3 s = move ? tr.position : tr.localScale;
            Vector3 e = new Vector3(Get(args, "x", s.x), Get(args, "y", s.y), s.z);
            return x => { Vector3 v = s + (e - s) * x; if (move) tr.position = v; else tr.localScale = v; };
        });
        it.tween.SetEase("linear".Equals(args["easetype"]) ? Ease.Linear : Ease.OutQuad).OnComplete(it.Stop);
    }
}
