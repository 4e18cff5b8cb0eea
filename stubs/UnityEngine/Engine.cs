// Stand-in for UnityEngine (Unity cannot run here): the frame loop, messages, cloning, physics and the host's few controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // What only the host uses: scenes, time, pointer, keys and the art a scene file would hold.
    public static class StandIn
    {
        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }
        public static bool Load(string scene) { return Engine.LoadNow(scene); }
        public static void Frame() { Engine.Frame(); }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Engine.Step); i > 0; i--) Engine.Frame();
        }

        public static GameObject[] Roots { get { return Engine.objects.Where(g => g.transform.parent == null).ToArray(); } }

        // The pointer over a world point; a screen point is the world point relative to the camera.
        public static Vector3 Pointer
        {
            set
            {
                Camera cam = Camera.main;
                Vector3 c = cam == null ? Vector3.zero : cam.transform.position;
                Input.mousePosition = new Vector3(value.x - c.x, value.y - c.y, 0);
            }
        }

        public static void Press() { Input.mouseHeld = true; }
        public static void Release() { Input.mouseHeld = false; }

        public static void Hold(KeyCode key, bool down)
        {
            if (down) Input.held.Add(key); else Input.held.Remove(key);
        }

        public static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }
        public static Sprite Sprite(string name) { return new Sprite { name = name }; }
        public static void Duration(ParticleSystem particles, float seconds) { particles.duration = seconds; }

        public static void AddClip(Animator animator, string state, float length, params (float time, string method)[] events)
        {
            animator.clips.Add(new Animator.Clip { state = state, length = length, events = events });
        }
    }

    internal static class Engine
    {
        internal const float Step = 0.02f, Touch = 0.01f, Gravity = -9.81f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> collisions = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        static int holdAwake;
        static long frame;
        static bool lastMouse;
        static Collider2D pressed;

        internal static bool CanAwake { get { return holdAwake == 0; } }

        internal class Invocation
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public float due;
            public readonly float repeat;

            public Invocation(MonoBehaviour owner, string method, float delay, float repeat)
            {
                this.owner = owner;
                this.method = method;
                due = Time.time + delay;
                this.repeat = repeat;
            }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public readonly Coroutine handle = new Coroutine();
            public Coroutine waitFor;
            public float resumeAt;
            public long resumeFrame;
        }

        internal static bool Live(Component c) { return c != null && c.gameObject.activeInHierarchy; }

        // ---- messages

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
            }
            methods[(type, name)] = found;
            return found;
        }

        // The most derived method of that name, private ones too; an exception is logged, as Unity does.
        internal static void Call(Component target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Write(e.InnerException, LogType.Exception);
            }
        }

        internal static void Awake(Component c)
        {
            c.awoken = true;
            Call(c, "Awake");
        }

        internal static void Awaken(GameObject go)
        {
            if (!CanAwake) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken && !c.destroyed && go.activeInHierarchy) Awake(c);
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy) Awaken(child.gameObject);
            }
        }

        // ---- objects

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            holdAwake++;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                }
            }
            finally
            {
                holdAwake--;
            }
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (copy.activeInHierarchy) Awaken(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.SetActive(source.activeSelf);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPos = source.transform.localPos;
            go.transform.localRot = source.transform.localRot;
            go.transform.localScl = source.transform.localScl;
            foreach (Component c in source.components.ToArray())
            {
                if (!(c is Transform) && !c.destroyed) map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CloneTree(child.gameObject, map).transform.SetParentLocal(go.transform);
            }
            return go;
        }

        // Unity copies serialized fields: public ones and [SerializeField] ones; references inside the copy point at the copy.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other reference values, such as instances of plain serializable classes, are shared
            // between original and copy rather than duplicated as Unity's serializer does, so a
            // change through one shows in the other.
            return value;
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            // Destroyed objects and components get no OnDisable or OnDestroy message here, whereas
            // Unity sends both before removal.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.Detach();
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        // ---- scenes and frames

        internal static bool LoadNow(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: there is no such scene.");
                return false;
            }
            foreach (GameObject go in objects.ToArray())
            {
                // Every root object is destroyed, with no check for objects that Unity keeps
                // across a load through DontDestroyOnLoad.
                if (go.transform.parent == null) DestroyNow(go);
            }
            triggers.Clear();
            collisions.Clear();
            Application.loadedLevelName = name;
            holdAwake++;
            try
            {
                build();
            }
            finally
            {
                holdAwake--;
            }
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.awoken && !c.destroyed && go.activeInHierarchy) Awake(c);
                }
            }
            return true;
        }

        internal static void Frame()
        {
            frame++;
            // Time advances by exactly Step, 0.02 seconds, per frame, so after 50 frames Time.time
            // is 1. In Unity, frame time varies.
            Time.time = (float)(frame * (double)Step);
            RunInput();
            RunPhysics();
            MonoBehaviour[] live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.awoken && b.enabled && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                // This loop calls only Start and Update, never FixedUpdate or LateUpdate, which
                // Unity calls every frame.
                if (b.started && b.enabled && Live(b)) Call(b, "Update");
            }
            RunInvokes();
            RunRoutines();
            foreach (Animator a in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).ToArray())
            {
                if (a.enabled && Live(a)) a.Tick();
            }
            DG.Tweening.DOTween.Update();
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            if (pendingScene != null) LoadNow(pendingScene);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time + 1e-4f < i.due) continue;
                if (i.owner == null || i.repeat < 0) invokes.Remove(i); else i.due += Math.Max(i.repeat, Step);
                if (i.owner != null) Call(i.owner, i.method);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            Advance(r);
            if (!r.handle.done) routines.Add(r);
            return r.handle;
        }

        static void Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.Write(e, LogType.Exception);
                    break;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                r.resumeFrame = frame + 1;
                r.resumeAt = 0;
                switch (top.Current)
                {
                    case WaitForSeconds w: r.resumeAt = Time.time + w.seconds; return;
                    case Coroutine c: r.waitFor = c; return;
                    case IEnumerator inner: r.stack.Push(inner); continue;
                    default: return;
                }
            }
            r.handle.done = true;
        }

        static void RunRoutines()
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!Live(r.owner))
                {
                    routines.Remove(r);
                    continue;
                }
                if (frame < r.resumeFrame || Time.time + 1e-4f < r.resumeAt || r.waitFor != null && !r.waitFor.done) continue;
                r.waitFor = null;
                Advance(r);
                if (r.handle.done) routines.Remove(r);
            }
        }

        // ---- input

        static void RunInput()
        {
            Input.down.Clear();
            Input.down.UnionWith(Input.held.Except(lastKeys));
            lastKeys.Clear();
            lastKeys.UnionWith(Input.held);
            Input.mouseDown = Input.mouseHeld && !lastMouse;
            bool up = !Input.mouseHeld && lastMouse;
            lastMouse = Input.mouseHeld;
            if (Input.mouseDown)
            {
                pressed = ColliderAt(PointerWorld());
                if (pressed != null) pressed.gameObject.SendMessage("OnMouseDown", null, true);
            }
            if (up && pressed != null)
            {
                GameObject go = pressed.gameObject;
                bool over = ColliderAt(PointerWorld()) == pressed;
                pressed = null;
                go.SendMessage("OnMouseUp", null, true);
                if (over) go.SendMessage("OnMouseUpAsButton", null, true);
            }
        }

        static Vector2 PointerWorld()
        {
            Camera cam = Camera.main;
            return cam == null ? (Vector2)Input.mousePosition : (Vector2)cam.ScreenToWorldPoint(Input.mousePosition);
        }

        static IEnumerable<Collider2D> Colliders()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);
        }

        // The collider under a point: the one nearest the camera (lowest z), then the newest.
        internal static Collider2D ColliderAt(Vector2 p)
        {
            Collider2D best = null;
            foreach (Collider2D c in Colliders())
            {
                var b = c.Bounds();
                if (Math.Abs(p.x - b.c.x) >= b.h.x || Math.Abs(p.y - b.c.y) >= b.h.y) continue;
                if (best == null || c.transform.position.z <= best.transform.position.z) best = c;
            }
            return best;
        }

        // ---- physics

        internal static bool Overlap((Vector2 c, Vector2 h) a, (Vector2 c, Vector2 h) b, float margin)
        {
            // Every collider is compared as its world-space axis-aligned box, ignoring rotation,
            // so a rotated box or a circle can hit where Unity's exact shapes would not.
            return Math.Abs(a.c.x - b.c.x) < a.h.x + b.h.x + margin && Math.Abs(a.c.y - b.c.y) < a.h.y + b.h.y + margin;
        }

        static bool Dynamic(Rigidbody2D rb) { return rb != null && !rb.isKinematic; }

        static void RunPhysics()
        {
            foreach (Rigidbody2D rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
            {
                rb.previous = rb.transform.position;
                if (rb.isKinematic) continue;
                rb.v.y += Gravity * rb.gravityScale * Step;
                rb.transform.position += new Vector3(rb.v.x * Step, rb.v.y * Step, 0);
            }
            Collider2D[] all = Colliders().ToArray();
            var bodies = all.Select(c => c.attachedRigidbody).ToArray();
            var seenTriggers = new HashSet<(Collider2D, Collider2D)>();
            var seenCollisions = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null || ReferenceEquals(ra, rb) || !Live(a) || !Live(b) || !a.enabled || !b.enabled) continue;
                    var key = (a, b);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!Overlap(a.Bounds(), b.Bounds(), 0)) continue;
                        seenTriggers.Add(key);
                        string message = triggers.Add(key) ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        Send(a, ra, message, b);
                        Send(b, rb, message, a);
                        continue;
                    }
                    PlatformEffector2D ea = a.GetComponent<PlatformEffector2D>(), eb = b.GetComponent<PlatformEffector2D>();
                    bool oneWay = ea != null && ea.enabled || eb != null && eb.enabled;
                    if (oneWay && !Lands(ea != null && ea.enabled ? b : a, ea != null && ea.enabled ? rb : ra, ea != null && ea.enabled ? a : b)) continue;
                    if (!Overlap(a.Bounds(), b.Bounds(), collisions.Contains(key) ? Touch : 0)) continue;
                    seenCollisions.Add(key);
                    PushApart(a, ra, b, rb, oneWay);
                    // OnCollisionEnter2D is sent even when neither body is dynamic, e.g. a
                    // kinematic body against a static collider. By default, Unity reports no
                    // collision for such pairs.
                    if (collisions.Add(key))
                    {
                        Send(a, ra, "OnCollisionEnter2D", new Collision2D(b));
                        Send(b, rb, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            // Pairs that stopped overlapping are dropped silently. OnTriggerExit2D,
            // OnCollisionStay2D and OnCollisionExit2D are never sent here, unlike Unity.
            triggers.IntersectWith(seenTriggers);
            collisions.IntersectWith(seenCollisions);
        }

        // A one-way platform holds a body that comes down onto it from above.
        static bool Lands(Collider2D body, Rigidbody2D rb, Collider2D platform)
        {
            if (!Dynamic(rb) || rb.velocity.y > 0) return false;
            var b = body.Bounds();
            var p = platform.Bounds();
            float bottomBefore = b.c.y - b.h.y - (rb.transform.position.y - rb.previous.y);
            return bottomBefore >= p.c.y + p.h.y - Touch;
        }

        static void PushApart(Collider2D a, Rigidbody2D ra, Collider2D b, Rigidbody2D rb, bool oneWay)
        {
            bool da = Dynamic(ra), db = Dynamic(rb);
            if (!da && !db) return;
            var ba = a.Bounds();
            var bb = b.Bounds();
            float dx = ba.c.x - bb.c.x, dy = ba.c.y - bb.c.y;
            float px = ba.h.x + bb.h.x - Math.Abs(dx), py = ba.h.y + bb.h.y - Math.Abs(dy);
            bool alongY = oneWay || py <= px;
            float depth = alongY ? py : px;
            if (depth <= 0) return;
            float share = da && db ? depth / 2 : depth;
            Vector3 dir = alongY ? new Vector3(0, dy >= 0 ? 1 : -1, 0) : new Vector3(dx >= 0 ? 1 : -1, 0, 0);
            if (da) Push(ra, dir * share);
            if (db) Push(rb, dir * -share);
        }

        static void Push(Rigidbody2D rb, Vector3 by)
        {
            rb.transform.position += by;
            if (by.x * rb.v.x < 0) rb.v.x = 0;
            if (by.y * rb.v.y < 0) rb.v.y = 0;
        }

        static void Send(Collider2D c, Rigidbody2D rb, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg);
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, arg);
        }
    }
}
