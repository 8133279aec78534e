// Stand-in for Unity's object model (UnityEngine): objects, game objects, components, behaviours and
// transforms, with the lifecycle the engine gives them. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        static int _nextId;
        internal readonly int _id = ++_nextId;
        internal bool _destroyed;
        string _name;

        public virtual string name { get => _name; set => _name = value; }

        // Unity's fake null: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) {
            bool aNull = (object)a == null || a._destroyed, bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj) => Engine._toDestroy.Add(obj);
        /// <summary>
        /// Does nothing in this stub; in Unity it keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        /// <summary>
        /// Only game objects can be cloned here, because a component argument fails the cast. Unity
        /// instead clones that component's whole game object and returns the matching component on
        /// the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original);
    }

    public class GameObject : Object {
        internal readonly List<Component> _components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            Engine._objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform => (Transform)_components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() => (T)(object)_components.Find(c => c is T);

        public T AddComponent<T>() where T : Component, new() {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes<RequireComponent>(true)) {
                if (!_components.Exists(c => r.type.IsInstanceOfType(c))) {
                    Attach((Component)Activator.CreateInstance(r.type));
                }
            }
            T component = new T();
            if (component is RectTransform rect) {
                // Replaces the plain transform; the scene adds it before the object gets a parent.
                rect._gameObject = this;
                _components[0] = rect;
                return component;
            }
            // As Unity's serializer does, null lists and events start empty.
            for (Type t = typeof(T); t != typeof(MonoBehaviour) && t != null; t = t.BaseType) {
                foreach (FieldInfo f in Engine.SerializedFields(t)) {
                    if (f.GetValue(component) == null && (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)
                        || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))) {
                        f.SetValue(component, Activator.CreateInstance(f.FieldType));
                    }
                }
            }
            Attach(component);
            if (activeInHierarchy && component is MonoBehaviour mb) Engine.Enable(mb);
            return component;
        }

        internal void Attach(Component c) {
            c._gameObject = this;
            _components.Add(c);
            if (c is MonoBehaviour mb) Engine._behaviours.Add(mb);
            if (c is Collider2D col) Engine._colliders.Add(col);
            if (c is Rigidbody2D body) Engine._bodies.Add(body);
        }

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Propagate(value);
        }

        void Propagate(bool on) {
            foreach (Component c in _components.ToArray()) {
                if (c is MonoBehaviour mb) {
                    if (on) Engine.Enable(mb);
                    else if (mb.enabled) Engine.Send(mb, "OnDisable");
                }
            }
            // Coroutines stop when their object goes inactive.
            if (!on) Engine._coroutines.RemoveAll(r => r._owner.gameObject == this);
            foreach (Transform child in transform._children.ToArray()) {
                if (child.gameObject.activeSelf) child.gameObject.Propagate(on);
            }
        }
    }

    public class Component : Object {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public void SendMessageUpwards(string methodName, object value) {
            for (Transform t = transform; t != null; t = t.parent) {
                foreach (Component c in t.gameObject._components.ToArray()) {
                    if (c is MonoBehaviour mb) Engine.Send(mb, methodName, value);
                }
            }
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// This is a plain field in this stub, so setting it calls neither OnEnable nor OnDisable.
        /// In Unity, enabled is a property whose setter sends those messages.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool _awoken;
        internal bool _started;

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Engine._invokes.Add(new Engine.Invocation { Owner = this, Method = methodName, Due = Time._time + time, Rate = repeatRate });
        }

        public void CancelInvoke(string methodName) => Engine._invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine c = new Coroutine { _owner = this, _routine = routine };
            c.MoveNext();
            return c;
        }
    }

    public class Transform : Component, IEnumerable {
        [SerializeField] Vector3 _localPosition;
        [SerializeField] Vector3 _localEuler;
        [SerializeField] Vector3 _localScale = new Vector3(1, 1, 1);
        internal Transform _parent;
        internal List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }
        public Transform parent => _parent;

        // A child's world position is its parent's plus the local position turned by the parent's z angle.
        public Vector3 position {
            // The parent's scale is ignored here. In Unity, a parent's scale also stretches the
            // child's offset.
            get => _parent == null ? _localPosition : _parent.position + Turn(_localPosition, _parent.eulerAngles.z);
            set => _localPosition = _parent == null ? value : Turn(value - _parent.position, -_parent.eulerAngles.z);
        }

        public Vector3 eulerAngles {
            // Angles are added one component at a time. This matches Unity only for turns about
            // one axis, since Unity combines rotations as quaternions.
            get => _parent == null ? _localEuler : _localEuler + _parent.eulerAngles;
            set => _localEuler = _parent == null ? value : value - _parent.eulerAngles;
        }

        public void SetParent(Transform p) {
            Vector3 pos = position, euler = eulerAngles;
            _parent?._children.Remove(this);
            _parent = p;
            p?._children.Add(this);
            position = pos;
            eulerAngles = euler;
        }

        public Transform GetChild(int index) => _children[index];
        public Transform FindChild(string n) => _children.Find(c => c.name == n);
        public IEnumerator GetEnumerator() => _children.GetEnumerator();

        internal static Vector3 Turn(Vector3 v, float degrees) {
            double a = degrees * Math.PI / 180, cos = Math.Round(Math.Cos(a), 6), sin = Math.Round(Math.Sin(a), 6);
            return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public class ContextMenu : Attribute {
        public ContextMenu(string itemName) { }
    }

    public class RequireComponent : Attribute {
        public Type type;

        public RequireComponent(Type type) { this.type = type; }
    }
}
