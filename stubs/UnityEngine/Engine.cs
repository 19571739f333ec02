// Stand-in for the Unity player loop (UnityEngine), and what the host (stubs/Player) and the tests
// drive it with: frames of 1/60 s of simulated time, input, pointer clicks and a look at the scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        /// <summary> Exceptions thrown by the scripts, printed as they came. </summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary> Set by Application.Quit. </summary>
        public static bool quitRequested { get; internal set; }

        static List<Action> _nextFrame = new List<Action>();

        /// <summary> Runs one frame: last frame's SDK callbacks, Start, focus on the first frame,
        /// Update, coroutines and Invokes, 2D triggers, then the objects destroyed in the frame go. </summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;

            List<Action> calls = _nextFrame;
            _nextFrame = new List<Action>();
            foreach (Action call in calls) Scene.Guard(() => { call(); return null; });

            MonoBehaviour[] list = Scene.behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
            {
                if (mb.started || !Running(mb)) continue;
                mb.started = true;
                Scene.Send(mb, "Start");
            }
            if (Time.frameCount == 1) Focus(true);
            foreach (MonoBehaviour mb in list)
                if (mb.started && Running(mb)) Scene.Send(mb, "Update");

            Scene.RunCoroutines();
            Scene.RunInvokes();
            Physics2D.Step();
            Scene.FlushDestroy();
        }

        /// <summary> The app gains (true) or loses focus: OnApplicationFocus to each running
        /// behaviour. The first frame gains it after Start, as at launch. </summary>
        public static void Focus(bool focus)
        {
            foreach (MonoBehaviour mb in Scene.behaviours.ToArray())
                if (Running(mb)) Scene.Send(mb, "OnApplicationFocus", focus);
        }

        static bool Running(MonoBehaviour mb) { return Scene.Alive(mb) && mb.enabled && mb.gameObject.activeInHierarchy; }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quitRequested; i--) Step();
        }

        /// <summary> Calls a stand-in's callback at the start of the next frame, whatever the time scale. </summary>
        internal static void NextFrame(Action call) { _nextFrame.Add(call); }

        /// <summary>
        /// A pointer click on an active object: as Unity's event system, the nearest object from
        /// there up that has an IPointerClickHandler gets it. False when nothing took it.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                IPointerClickHandler[] handlers = t.gameObject.components
                    .Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled))
                    .OfType<IPointerClickHandler>().ToArray();
                if (handlers.Length == 0) continue;
                PointerEventData data = new PointerEventData();
                foreach (IPointerClickHandler h in handlers) Scene.Guard(() => { h.OnPointerClick(data); return null; });
                return true;
            }
            return false;
        }

        /// <summary> The objects at the top of the scene. </summary>
        public static IEnumerable<GameObject> roots
        {
            get { return Scene.objects.Where(o => !o.destroyed && o.transform.parent == null).ToArray(); }
        }

        /// <summary> An object by its path of names from a top object, e.g. "UI/View_main/startObj". </summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            GameObject root = roots.FirstOrDefault(o => o.name == parts[0]);
            if (root == null || parts.Length == 1) return root;
            Transform t = root.transform.Find(parts[1]);
            return t == null ? null : t.gameObject;
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        public static void SetAxis(string name, float value) { Input.axes[name] = value; }

        /// <summary> The finger down (or moved) at screen pixels x, y. </summary>
        public static void Touch(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            if (Input.held) return;
            Input.held = true;
            Input.downFrame = Time.frameCount + 1;
        }

        public static void Release()
        {
            if (!Input.held) return;
            Input.held = false;
            Input.upFrame = Time.frameCount + 1;
        }

        /// <summary> Empties the scene and sets time, input and saved settings back, for a new start. </summary>
        public static void Reset()
        {
            Scene.Clear();
            Physics2D.Clear();
            _nextFrame.Clear();
            errors.Clear();
            quitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
        }
    }

    public static class Time
    {
        internal static double now;

        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
        public static int frameCount { get; internal set; }

        internal static void Reset()
        {
            now = 0;
            timeScale = 1;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool held;
        internal static int downFrame = -1, upFrame = -1;

        public static Vector3 mousePosition { get; internal set; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static float GetAxisRaw(string axisName)
        {
            return axes.TryGetValue(axisName, out float v) ? v : 0;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && upFrame == Time.frameCount; }

        internal static void Reset()
        {
            axes.Clear();
            held = false;
            downFrame = upFrame = -1;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 2D triggers, after Update: every pair of active colliders where one is a trigger. Colliders
    /// under one top object act as one body, as under one Rigidbody2D, and do not meet.
    /// </summary>
    internal static class Physics2D
    {
        static Dictionary<long, (Collider2D a, Collider2D b)> _contacts = new Dictionary<long, (Collider2D, Collider2D)>();

        struct Box
        {
            public Collider2D c;
            public Transform root;
            public Vector3 center;
            public float radius, hx, hy;
        }

        internal static void Step()
        {
            List<Box> boxes = new List<Box>();
            foreach (Collider2D c in Scene.colliders)
            {
                if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                Vector3 s = c.transform.lossyScale;
                Box b = new Box { c = c, center = c.transform.position, root = c.transform };
                while (b.root.parent != null) b.root = b.root.parent;
                if (c is CircleCollider2D circle)
                {
                    b.radius = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                    b.hx = b.hy = b.radius;
                }
                else
                {
                    Vector2 size = ((BoxCollider2D)c).size;
                    b.radius = -1;
                    b.hx = size.x * Math.Abs(s.x) / 2;
                    b.hy = size.y * Math.Abs(s.y) / 2;
                }
                // A collider scaled to nothing meets nothing.
                if (b.hx > 0 && b.hy > 0) boxes.Add(b);
            }
            boxes.Sort((p, q) => (p.center.x - p.hx).CompareTo(q.center.x - q.hx));

            Dictionary<long, (Collider2D, Collider2D)> now = new Dictionary<long, (Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Box p = boxes[i];
                for (int j = i + 1; j < boxes.Count && boxes[j].center.x - boxes[j].hx <= p.center.x + p.hx; j++)
                {
                    Box q = boxes[j];
                    if (!(p.c.isTrigger || q.c.isTrigger) || p.root == q.root || !Overlap(p, q)) continue;
                    Box lo = p.c.id < q.c.id ? p : q, hi = p.c.id < q.c.id ? q : p;
                    now[((long)lo.c.id << 32) | (uint)hi.c.id] = (lo.c, hi.c);
                }
            }

            Dictionary<long, (Collider2D a, Collider2D b)> before = _contacts;
            _contacts = now;
            foreach (long key in before.Keys.Where(k => !now.ContainsKey(k)).OrderBy(k => k).ToArray())
                Tell(before[key].a, before[key].b, "OnTriggerExit2D");
            foreach (long key in now.Keys.Where(k => !before.ContainsKey(k)).OrderBy(k => k).ToArray())
                Tell(now[key].Item1, now[key].Item2, "OnTriggerEnter2D");
        }

        static bool Overlap(Box p, Box q)
        {
            if (Math.Abs(p.center.y - q.center.y) >= p.hy + q.hy) return false;
            if (p.radius >= 0 && q.radius >= 0)
            {
                float dx = p.center.x - q.center.x, dy = p.center.y - q.center.y, r = p.radius + q.radius;
                return dx * dx + dy * dy < r * r;
            }
            if (p.radius < 0 && q.radius < 0) return Math.Abs(p.center.x - q.center.x) < p.hx + q.hx;
            Box circle = p.radius >= 0 ? p : q, box = p.radius >= 0 ? q : p;
            float nx = Mathf.Clamp(circle.center.x, box.center.x - box.hx, box.center.x + box.hx) - circle.center.x;
            float ny = Mathf.Clamp(circle.center.y, box.center.y - box.hy, box.center.y + box.hy) - circle.center.y;
            return nx * nx + ny * ny < circle.radius * circle.radius;
        }

        /// <summary> Each side's scripts on the collider's own object hear of the other side. </summary>
        static void Tell(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed) continue;
                foreach (Component c in self.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Scene.Send(mb, message, other);
            }
        }

        internal static void Clear() { _contacts.Clear(); }
    }
}
