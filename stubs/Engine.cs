// Stand-in for the Unity player loop (UnityEngine): the frame driver Engine (not Unity API), coroutines,
// Time, Input, PlayerPrefs, Random and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal class Invocation {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
            public float Rate;
        }

        internal static List<GameObject> _objects = new List<GameObject>();
        internal static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        internal static List<Collider2D> _colliders = new List<Collider2D>();
        internal static List<Rigidbody2D> _bodies = new List<Rigidbody2D>();
        internal static List<Invocation> _invokes = new List<Invocation>();
        internal static List<Coroutine> _coroutines = new List<Coroutine>();
        internal static List<Object> _toDestroy = new List<Object>();
        internal static HashSet<KeyCode> _held = new HashSet<KeyCode>(), _down = new HashSet<KeyCode>();
        internal static int _frame;
        static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static List<Vector2> Touches = new List<Vector2>();
        public static IEnumerable<GameObject> Objects => _objects;

        public static void Press(KeyCode key) {
            _held.Add(key);
            _down.Add(key);
        }

        public static void Release(KeyCode key) => _held.Remove(key);

        public static void Run(int frames) {
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Step() {
            _frame++;
            Time._time += Time.deltaTime;
            if (Time.timeScale > 0) {
                Tick("FixedUpdate");
                foreach (Rigidbody2D body in _bodies.ToArray()) {
                    // Every frame is one fixed step of 0.02 seconds, and bodies move by velocity
                    // with no collision response, unlike Unity's physics, which stops solid
                    // colliders.
                    if (body.gameObject.activeInHierarchy) body.transform.position += (Vector3)(body.velocity * 0.02f);
                }
                Contacts();
                Resume(true);
            }
            Tick("Update");
            foreach (Invocation i in _invokes.ToArray()) {
                if (i.Owner._destroyed) _invokes.Remove(i);
                if (i.Due > Time._time + 1e-6 || !_invokes.Contains(i)) continue;
                if (i.Rate < 0) _invokes.Remove(i);
                else i.Due += i.Rate;
                Send(i.Owner, i.Method);
            }
            Resume(false);
            foreach (Object o in _toDestroy.ToArray()) Kill(o);
            _toDestroy.Clear();
            _down.Clear();
        }

        // Destroys every object and resets time, keys and prefs.
        public static void Clear() {
            foreach (GameObject go in _objects.ToArray()) Kill(go);
            _invokes.Clear();
            _coroutines.Clear();
            _toDestroy.Clear();
            _contacts.Clear();
            _held.Clear();
            _down.Clear();
            Touches.Clear();
            PlayerPrefs._ints.Clear();
            Time._time = 0;
            Time.timeScale = 1;
        }

        static void Tick(string message) {
            MonoBehaviour[] all = _behaviours.Where(Live).ToArray();
            foreach (MonoBehaviour mb in all) {
                if (!mb._started && Live(mb)) {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in all) {
                if (Live(mb)) Send(mb, message);
            }
        }

        internal static bool Live(Behaviour b) => !b._destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void Resume(bool fixedStep) {
            foreach (Coroutine c in _coroutines.ToArray()) {
                if (c._frame < _frame && (c._wait is WaitForFixedUpdate) == fixedStep && c._until <= Time._time + 1e-6) {
                    _coroutines.Remove(c);
                    if (!c._owner._destroyed) c.MoveNext();
                }
            }
        }

        internal static void Enable(MonoBehaviour mb) {
            if (!mb._awoken) {
                mb._awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled) Send(mb, "OnEnable");
        }

        // Calls a message method of any visibility, as Unity does; a handler returning IEnumerator runs
        // as a coroutine. An exception is logged and the frame goes on.
        internal static void Send(MonoBehaviour target, string name, params object[] args) {
            Type type = target.GetType();
            if (!_methods.TryGetValue((type, name), out MethodInfo method)) {
                for (Type t = type; method == null && t != null; t = t.BaseType) {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= args.Length);
                }
                _methods[(type, name)] = method;
            }
            if (method == null) return;
            try {
                object result = method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) target.StartCoroutine(routine);
            } catch (TargetInvocationException e) {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        /// <summary>
        /// Every overlap is treated as a trigger, so only OnTriggerEnter2D and OnTriggerExit2D are
        /// sent, never Unity's OnCollision messages.
        /// </summary>
        static void Contacts() {
            var now = new List<(Collider2D, Collider2D)>();
            var live = _colliders.Where(Live).Select(c => (c, body: c.Body, box: c.Box())).ToArray();
            foreach (var a in live) {
                if (a.body == null) continue;
                foreach (var b in live) {
                    if (b.body == a.body || b.body != null && b.c._id < a.c._id) continue;
                    if (Overlap(a.box.min, a.box.max, b.box.min, b.box.max)) now.Add(a.c._id < b.c._id ? (a.c, b.c) : (b.c, a.c));
                }
            }
            foreach ((Collider2D, Collider2D) pair in _contacts.ToArray()) {
                if (now.Contains(pair)) continue;
                _contacts.Remove(pair);
                SendBoth(pair, "OnTriggerExit2D");
            }
            foreach ((Collider2D, Collider2D) pair in now) {
                if (_contacts.Add(pair)) SendBoth(pair, "OnTriggerEnter2D");
            }
        }

        static void SendBoth((Collider2D a, Collider2D b) pair, string message) {
            SendTo(pair.a, pair.b, message);
            SendTo(pair.b, pair.a, message);
        }

        static void SendTo(Collider2D side, Collider2D other, string message) {
            if (side._destroyed || !side.gameObject.activeInHierarchy) return;
            foreach (Component c in side.gameObject._components.ToArray()) {
                if (c is MonoBehaviour mb) Send(mb, message, other);
            }
        }

        internal static bool Overlap(Vector2 minA, Vector2 maxA, Vector2 minB, Vector2 maxB) {
            return Math.Min(maxA.x, maxB.x) - Math.Max(minA.x, minB.x) > 0.0001f && Math.Min(maxA.y, maxB.y) - Math.Max(minA.y, minB.y) > 0.0001f;
        }

        /// <summary>
        /// Destruction sends no OnDisable or OnDestroy, which Unity's Destroy does send.
        /// </summary>
        static void Kill(Object o) {
            if (o._destroyed) return;
            if (o is GameObject go) {
                go.transform.parent?._children.Remove(go.transform);
                foreach (Transform child in go.transform._children.ToArray()) Kill(child.gameObject);
                foreach (Component c in go._components) Kill(c);
                _objects.Remove(go);
            } else if (o is Component c) {
                _behaviours.Remove(c as MonoBehaviour);
                _colliders.Remove(c as Collider2D);
                _bodies.Remove(c as Rigidbody2D);
            }
            o._destroyed = true;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type t) {
            return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly);
        }

        // Instantiate: clones the hierarchy, copies serialized fields and points references inside it at the clones.
        internal static GameObject Clone(GameObject original) {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneObject(original, map);
            foreach (KeyValuePair<Object, Object> pair in map) {
                for (Type t = pair.Key.GetType(); t != null; t = t.BaseType) {
                    foreach (FieldInfo f in SerializedFields(t)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            // Children first, while the clone is inactive; then the root, which wakes the hierarchy.
            foreach (KeyValuePair<Object, Object> pair in map) {
                if (pair.Value is GameObject go && go != copy) go.SetActive(((GameObject)pair.Key).activeSelf);
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        static GameObject CloneObject(GameObject original, Dictionary<Object, Object> map) {
            var copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original._components.Skip(1)) {
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform._children) {
                Transform t = CloneObject(child.gameObject, map).transform;
                t._parent = copy.transform;
                copy.transform._children.Add(t);
            }
            return copy;
        }

        /// <summary>
        /// Values that are neither objects nor generic lists are assigned by reference, so a plain
        /// class in a field is shared by original and clone, whereas Unity gives the clone its own
        /// copy of serializable classes.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map) {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is IList list && value.GetType().IsGenericType) {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }

    public sealed class Coroutine {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal object _wait;
        internal int _frame;
        internal double _until;

        internal void MoveNext() {
            try {
                if (!_routine.MoveNext()) return;
            } catch (Exception e) {
                Console.Error.WriteLine(e);
                return;
            }
            _wait = _routine.Current;
            _frame = Engine._frame;
            _until = _wait is WaitForSeconds w ? Time._time + w._seconds : 0;
            if (_owner.gameObject.activeInHierarchy) Engine._coroutines.Add(this);
        }
    }

    public class WaitForSeconds {
        internal float _seconds;

        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public static class Time {
        internal static double _time;

        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { Space, UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Touch {
        public Vector2 position;
    }

    public static class Input {
        public static int touchCount => Engine.Touches.Count;

        public static bool GetKey(KeyCode key) => Engine._held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine._down.Contains(key);
        public static Touch GetTouch(int index) => new Touch { position = Engine.Touches[index] };
    }

    public static class PlayerPrefs {
        /// <summary>
        /// Values live only in memory for the run, unlike Unity's PlayerPrefs, which are saved to
        /// disk.
        /// </summary>
        internal static Dictionary<string, int> _ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => _ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => _ints[key] = value;
    }

    public static class Random {
        static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Debug {
        /// <summary>
        /// The body is empty, whereas Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
