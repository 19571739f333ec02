// Stand-in for the Unity runtime behind the scripts (UnityEngine): what is in the scene, the
// messages found by reflection on the most derived declaration, coroutines and Invoke on scaled
// time, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Invocation> _invokes = new List<Invocation>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static int _nextColliderId;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public bool done;
        }

        internal static void Enter(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
            foreach (Component c in go.components) Register(c);
            foreach (Transform child in go.transform.children) Enter(child.gameObject);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider2D col)
            {
                col.id = ++_nextColliderId;
                colliders.Add(col);
            }
        }

        /// <summary> Sends Awake, OnEnable and OnDisable down a tree whose activity changed. </summary>
        internal static void Propagate(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (active && !go.activeInHierarchy) return;
                if (active) Activate(c); else if (c is MonoBehaviour mb) Deactivate(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (active && !go.activeInHierarchy) return;
                if (child.gameObject.activeSelfValue) Propagate(child.gameObject, active);
            }
        }

        /// <summary> Awake once, on first activation; if Awake deactivates the object, no OnEnable. </summary>
        internal static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.enableSent)
            {
                mb.enableSent = true;
                Send(mb, "OnEnable");
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Send(mb, "OnDisable");
        }

        /// <summary> A deactivated object also loses its coroutines. </summary>
        static void Deactivate(MonoBehaviour mb)
        {
            Disable(mb);
            StopCoroutines(mb, null);
        }

        internal static MethodInfo FindMethod(Type type, string name, Type arg = null)
        {
            if (_methods.TryGetValue((type, name), out MethodInfo found)) return found;
            Type[] args = arg == null ? Type.EmptyTypes : new[] { arg };
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
                if (found != null) break;
            }
            _methods[(type, name)] = found;
            return found;
        }

        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, arg == null ? null : arg.GetType());
            if (m == null) return;
            object result = Guard(() => m.Invoke(mb, arg == null ? null : new[] { arg }));
            if (result is IEnumerator routine) StartCoroutine(mb, routine);
        }

        /// <summary> As Unity, an exception in a script is printed and the frame goes on. </summary>
        internal static object Guard(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Engine.errors.Add(e);
                Console.WriteLine(e);
                return null;
            }
        }

        internal static bool Alive(Component c) { return !c.destroyed && !c.gameObject.destroyed; }

        // Coroutines ==========================================================================

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more)
            {
                co.done = true;
                return;
            }
            co.readyFrame = Time.frameCount + 1;
            // Any yield other than WaitForSeconds, including a nested IEnumerator or a Coroutine,
            // waits only one frame here, whereas Unity waits for that nested routine to finish.
            co.wakeTime = co.routine.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in _coroutines)
                if (co.owner == owner && (routine == null || ReferenceEquals(co.routine, routine))) co.done = true;
        }

        internal static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co.owner)) co.done = true;
                else if (Time.frameCount >= co.readyFrame && Time.now >= co.wakeTime - 1e-6) Advance(co);
            }
            _coroutines.RemoveAll(co => co.done);
        }

        // Invoke ==============================================================================

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            _invokes.Add(new Invocation { owner = owner, method = method, time = Time.now + time });
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(i => !i.done && i.owner == owner && i.method == method);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in _invokes)
                if (i.owner == owner && i.method == method) i.done = true;
        }

        internal static void RunInvokes()
        {
            foreach (Invocation i in _invokes.ToArray())
            {
                if (i.done || Time.now < i.time - 1e-6) continue;
                i.done = true;
                if (Alive(i.owner)) Send(i.owner, i.method);
            }
            _invokes.RemoveAll(i => i.done);
        }

        // Instantiate and Destroy =============================================================

        /// <summary>
        /// Copies a tree. Public fields are copied as Unity serializes them: references to objects
        /// inside the tree point to their copies, references outside stay, lists, arrays and
        /// [Serializable] classes are copied, and other values keep the new component's own.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            }
            copy.name = src.name + "(Clone)";
            Enter(copy);
            if (copy.activeInHierarchy) Propagate(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform, false);
            go.activeSelfValue = src.activeSelfValue;
            go.tag = src.tag;
            go.transform.CopyFrom(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
            {
                if (child.destroyed) continue;
                Transform t = CloneTree(child.gameObject, map).transform;
                t.parentTransform = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        static readonly object Keep = new object();

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, so a private field marked SerializeField keeps the
            // new component's default, unlike Unity's Instantiate, which copies it.
            foreach (FieldInfo f in src.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                object v = CopyValue(f.GetValue(src), f.FieldType, map);
                if (v != Keep) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (type.IsValueType || v is string) return v;
            if (typeof(Delegate).IsAssignableFrom(type)) return Keep;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), type.GetElementType(), map), i);
                return n;
            }
            if (v is IList list && type.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object item in list) n.Add(CopyValue(item, type.GetGenericArguments()[0], map));
                return n;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false))
            {
                object n = Activator.CreateInstance(type);
                CopyFields(v, n, map);
                return n;
            }
            return Keep;
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj is GameObject || obj is Component) _toDestroy.Add(obj);
        }

        internal static void FlushDestroy()
        {
            Object[] list = _toDestroy.ToArray();
            _toDestroy.Clear();
            foreach (Object obj in list)
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    // Destroyed behaviours get no OnDestroy message, only OnDisable through
                    // Propagate, whereas Unity calls OnDestroy on each behaviour that had awoken.
                    if (go.inScene && go.activeInHierarchy) Propagate(go, false);
                    if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else
                {
                    Component c = (Component)obj;
                    if (c is MonoBehaviour mb) Deactivate(mb);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            if (list.Length > 0) Sweep();
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void Sweep()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
        }

        internal static void Clear()
        {
            // Everything is marked destroyed without any OnDisable or OnDestroy, while Unity sends
            // both when a scene is unloaded.
            foreach (GameObject go in objects) MarkDestroyed(go);
            Sweep();
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
        }
    }
}
