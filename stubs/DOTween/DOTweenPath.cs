// Stand-in for DOTween Pro (DG.Tweening.DOTweenPath): a path component whose tween is made in Awake on its transform.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        // Set by the scene: world waypoints (the start position is waypoint 0 and is not listed), seconds per loop,
        // loops (-1 = forever) and whether it plays at once; the ease is Linear.
        public List<Vector3> wps = new List<Vector3>();
        public float duration = 1;
        public int loops = 1;
        public bool autoPlay = true;

        Tween tween;

        void Awake()
        {
            tween = new PathTweener(transform, wps.ToArray(), duration, true)
            {
                loops = loops == 0 ? 1 : loops, ease = Ease.Linear, autoKill = false, playing = autoPlay
            };
        }

        public void DOPlay() { if (GetTween() != null) tween.playing = true; }
        public void DOPause() { if (GetTween() != null) tween.playing = false; }
        public void DORestart() { if (GetTween() != null) tween.Rewind(true); }
        public void DORewind() { if (GetTween() != null) tween.Rewind(false); }
        public Tween GetTween() { return tween == null || tween.killed ? null : tween; }
    }
}
