// Stand-in for UnityEngine (Unity cannot run here): plain 2D physics, camera, rendering data, Animator, particles and audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField] internal Vector2 v;
        [SerializeField] bool kinematic;
        [SerializeField] float bodyMass = 1, gravity = 1;
        internal Vector3 previous;

        public Vector2 velocity { get { return v; } set { v = value; } }
        /// <summary>
        /// Only stored here. The frame loop never rotates a body, unlike Unity.
        /// </summary>
        public float angularVelocity { get; set; }
        public bool isKinematic { get { return kinematic; } set { kinematic = value; } }
        public float mass { get { return bodyMass; } set { bodyMass = value; } }
        public float gravityScale { get { return gravity; } set { gravity = value; } }

        public void AddForce(Vector2 force)
        {
            if (!kinematic) v = v + force * (Time.fixedDeltaTime / bodyMass);
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool trigger;

        public bool isTrigger { get { return trigger; } set { trigger = value; } }

        public bool IsTouching(Collider2D collider)
        {
            return Engine.Live(this) && Engine.Live(collider) && Engine.Overlap(Bounds(), collider.Bounds(), Engine.Touch);
        }

        internal Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        // Axis-aligned box in world space: centre and half size.
        internal (Vector2 c, Vector2 h) Bounds()
        {
            Vector3 s = transform.lossyScale;
            Vector2 lo = LocalMin(), hi = LocalMax();
            var a = new Vector2(lo.x * s.x, lo.y * s.y);
            var b = new Vector2(hi.x * s.x, hi.y * s.y);
            Vector3 p = transform.position;
            return (new Vector2(p.x + (a.x + b.x) / 2, p.y + (a.y + b.y) / 2), new Vector2(Math.Abs(b.x - a.x) / 2, Math.Abs(b.y - a.y) / 2));
        }

        internal virtual Vector2 LocalMin() { return new Vector2(-0.5f, -0.5f); }
        internal virtual Vector2 LocalMax() { return new Vector2(0.5f, 0.5f); }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 boxSize = new Vector2(1, 1);

        public Vector2 size { get { return boxSize; } set { boxSize = value; } }
        internal override Vector2 LocalMin() { return boxSize * -0.5f; }
        internal override Vector2 LocalMax() { return boxSize * 0.5f; }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float r = 0.5f;

        public float radius { get { return r; } set { r = value; } }
        internal override Vector2 LocalMin() { return new Vector2(-r, -r); }
        internal override Vector2 LocalMax() { return new Vector2(r, r); }
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] pts = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };

        public Vector2[] points { get { return pts; } set { pts = value; } }
        internal override Vector2 LocalMin() { return new Vector2(pts.Min(p => p.x), pts.Min(p => p.y)); }
        internal override Vector2 LocalMax() { return new Vector2(pts.Max(p => p.x), pts.Max(p => p.y)); }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class PlatformEffector2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        // The view looks along z, so a ray from the camera is a point query: the collider under the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Engine.ColliderAt(origin) };
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Returns the first enabled camera on any active object without checking a tag. Unity
            // returns only an enabled camera tagged MainCamera.
            get { return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        // A screen point is the world point relative to the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + position.x, p.y + position.y, p.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), new Vector3(0, 0, 1)); }
    }

    public class Renderer : Component
    {
        [SerializeField] bool shown = true;

        public bool enabled { get { return shown; } set { shown = value; } }
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite s;
        [SerializeField] Color c = Color.white;

        public Sprite sprite { get { return s; } set { s = value; } }
        public Color color { get { return c; } set { c = value; } }
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // The audio device: a sound that plays prints one line.
    public class AudioSource : Behaviour
    {
        float playedAt = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get { return clip != null && (Time.time - playedAt < clip.length || loop && playedAt > float.NegativeInfinity); } }

        public void Play()
        {
            playedAt = Time.time;
            Console.WriteLine("sound: " + (clip == null ? "none" : clip.name));
        }

        public void Stop() { playedAt = float.NegativeInfinity; }
    }

    public class Animator : Behaviour
    {
        internal class Clip
        {
            public string state;
            public float length;
            public (float time, string method)[] events;
        }

        [SerializeField] internal List<Clip> clips = new List<Clip>();
        Clip current;
        float time, previous;

        public void Play(string stateName, int layer)
        {
            if (current == null || current.state != stateName) Play(stateName, layer, 0);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Clip clip = clips.FirstOrDefault(c => c.state == stateName);
            if (clip == null)
            {
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName);
                return;
            }
            current = clip;
            time = normalizedTime * clip.length;
            previous = time - 1e-4f;
        }

        internal void Tick()
        {
            if (current == null && clips.Count > 0) Play(clips[0].state, 0, 0);
            if (current == null) return;
            Clip clip = current;
            time = Math.Min(time + Time.deltaTime, clip.length);
            foreach (var e in clip.events)
            {
                if (e.time > previous && e.time <= time && current == clip && enabled) gameObject.SendMessage(e.method);
            }
            previous = time;
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] internal float duration = 1;
        float playedAt = float.NegativeInfinity;

        public bool enableEmission { get; set; } = true;
        /// <summary>
        /// True for duration seconds after Play, ignoring emission and particles. Unity's IsAlive
        /// stays true until the last emitted particle has died.
        /// </summary>
        public bool isPlaying { get { return Time.time - playedAt < duration; } }
        public bool IsAlive() { return isPlaying; }
        public void Play() { playedAt = Time.time; }

        void Awake() { Play(); }
    }
}
