// Stand-in for Unity's UnityEngine.GameObject: a named holder of components with its own active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal Transform _transform;
        [NonSerialized] internal bool _activeSelf = true;
        [NonSerialized] internal bool _isAsset;
        [NonSerialized] internal bool _dontDestroyOnLoad;
        [NonSerialized] internal bool _destroying;

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>A new active root object; with typeof(RectTransform) among the types it gets a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(Transform) && type != typeof(RectTransform)) Engine.AddComponent(this, type);
            }
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t._parent)
                {
                    if (!t._gameObject._activeSelf) return false;
                }
                return true;
            }
        }

        /// <summary>Sets the own active flag; children follow. Sends OnEnable/OnDisable (and a first Awake).</summary>
        public void SetActive(bool value)
        {
            // A destroyed object returns here silently in this stub, whereas Unity throws a
            // MissingReferenceException when SetActive is called on a destroyed GameObject.
            if (_activeSelf == value || _destroyed) return;
            List<GameObject> subtree = Engine.Subtree(this);
            _activeSelf = value;
            Engine.SyncActive(subtree);
        }

        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            foreach (Component c in _components.ToArray())
            {
                if (!c._destroyed && c is T t) result.Add(t);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        /// <summary>Depth first, this object included; inactive objects are skipped unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                T c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.Subtree(this))
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                result.AddRange(go.GetComponents<T>());
            }
            return result.ToArray();
        }

        /// <summary>First active scene object with this name, or with this path ("Parent/Child").</summary>
        public static GameObject Find(string name)
        {
            return Engine.FindByName(name, false);
        }
    }
}
