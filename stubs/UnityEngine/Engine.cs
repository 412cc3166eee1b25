// Stand-in for the Unity player loop, driven by the host: Engine.Tick advances one frame (time, Starts, Updates,
// coroutines, tweens, LateUpdates), Engine.Tap sends a pointer press, up and click, Engine.Reset clears everything.
// It also keeps the object registry behind Object/GameObject (messages by name, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly object NextFrame = new object();

        static List<GameObject> _suspended = new List<GameObject>();
        static int _suspendDepth;
        static int _dispatchDepth;

        internal static double _time, _unscaledTime;
        internal static float _deltaTime, _timeScale = 1f;
        internal static int _frameCount;

        // ---------------------------------------------------------------- host hooks

        /// <summary>One frame: time, pending Starts, Updates, coroutines, DOTween.ManualUpdate, LateUpdates.
        /// Destroys and scene loads asked for during the frame are applied at its end.</summary>
        public static void Tick(float seconds)
        {
            if (seconds < 0f) seconds = 0f;
            _dispatchDepth++;
            try
            {
                _frameCount++;
                // A long tick counts in full here; Unity caps a frame's delta at
                // Time.maximumDeltaTime (a third of a second by default), so a large seconds value
                // moves time further than one Unity frame would.
                _deltaTime = seconds * _timeScale;
                _time += _deltaTime;
                _unscaledTime += seconds;

                Networking.UnityWebRequest.CompleteFinished();
                RunStarts();
                foreach (MonoBehaviour b in _behaviours.ToArray())
                {
                    if (b._started && b.isActiveAndEnabled) Send(b, "Update");
                }
                RunCoroutines();
                try
                {
                    // Both arguments get the raw seconds, not the scaled delta; in a Unity build,
                    // DOTween's own update gives tweens that are not timescale-independent the
                    // time-scaled Time.deltaTime.
                    DG.Tweening.DOTween.ManualUpdate(seconds, seconds);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                foreach (MonoBehaviour b in _behaviours.ToArray())
                {
                    if (b._started && b.isActiveAndEnabled) Send(b, "LateUpdate");
                }
            }
            finally
            {
                EndDispatch();
            }
        }

        /// <summary>Destroys every live object, stops coroutines, web requests and tweens and resets time, so a test
        /// starts clean. Registered scene builders and prefabs stay registered.</summary>
        public static void Reset()
        {
            DG.Tweening.DOTween.KillAll();
            _dispatchDepth = 1;
            _suspendDepth = 0;
            _suspended = new List<GameObject>();
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed && go._transform._parent == null) DestroyGameObject(go);
            }
            _dispatchDepth = 0;
            _objects.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _time = _unscaledTime = 0;
            _deltaTime = 0f;
            _timeScale = 1f;
            _frameCount = 0;
            SceneManager.ResetState();
            Application.ResetState();
            PlayerPrefs.ResetState();
            AudioSource.PlayedClips.Clear();
            EventSystem.current = null;
            Networking.UnityWebRequest.AbortAll();
        }

        /// <summary>Presses the key (the device's back key is Escape): Input.GetKeyDown answers true in the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.PressKey(key, _frameCount + 1); }

        /// <summary>Pointer down, up and click on go as a touch gives them: each event goes to the enabled handler
        /// components of the first object from go upwards that has one (go itself when it does); the click only when
        /// the pressed object is also the click handler. The press is stored as the input modules' pointer data.</summary>
        public static void Tap(GameObject go)
        {
            if (go == null) throw new ArgumentNullException(nameof(go), "Tap: no such object (or it is destroyed)");
            if (!go.activeInHierarchy)
            {
                Debug.LogWarning("Tap: " + go.name + " is not active");
                return;
            }
            _dispatchDepth++;
            try
            {
                // No raycast is made, so go gets the events even when another graphic covers it or
                // its Image is not a raycast target; a real touch reaches only what the
                // EventSystem raycast finds on top.
                PointerEventData data = new PointerEventData(EventSystem.current)
                {
                    pointerId = PointerInputModule.kMouseLeftId,
                    button = PointerEventData.InputButton.Left,
                    position = go.transform.position,
                    clickTime = (float)_unscaledTime,
                };
                foreach (Object module in FindObjects(typeof(PointerInputModule)))
                {
                    ((PointerInputModule)module).m_PointerData[PointerInputModule.kMouseLeftId] = data;
                }
                GameObject pressed = Handle<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                GameObject clickHandler = HandlerObject<IPointerClickHandler>(go);
                if (pressed == null) pressed = clickHandler;
                Handle<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                if (pressed != null && pressed == clickHandler) Handle<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
                // No pointer enter and no drag start are sent; Unity's input module sends
                // OnPointerEnter and OnInitializePotentialDrag when a touch goes down.
                Handle<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            }
            finally
            {
                EndDispatch();
            }
        }

        /// <summary>Runs the action on the handlers of the first object from go upwards that has some; returns it.</summary>
        static GameObject Handle<T>(GameObject go, Action<T> action)
        {
            GameObject target = HandlerObject<T>(go);
            if (target == null) return null;
            foreach (T handler in Handlers<T>(target))
            {
                try
                {
                    action(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return target;
        }

        static GameObject HandlerObject<T>(GameObject go)
        {
            for (Transform t = go != null ? go._transform : null; t != null; t = t._parent)
            {
                if (Handlers<T>(t._gameObject).Count > 0) return t._gameObject;
            }
            return null;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            List<T> list = new List<T>();
            if (go._destroyed || !go.activeInHierarchy) return list;
            foreach (Component c in go._components.ToArray())
            {
                if (c is T handler && !c._destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(handler);
            }
            return list;
        }

        /// <summary>Makes go a prefab asset under this name (the name data assets give): it leaves the
        /// scene, never gets messages and is not found by Find; its root is made active so clones come out active.
        /// Build it with its root inactive (or inside a scene builder) so that no Awake runs on it.</summary>
        public static void RegisterPrefab(string name, GameObject prefab)
        {
            if (prefab == null) throw new ArgumentNullException(nameof(prefab));
            Transform t = prefab.transform;
            if (t._parent != null)
            {
                t._parent._children.Remove(t);
                t._parent = null;
            }
            foreach (GameObject go in Subtree(prefab))
            {
                go._isAsset = true;
                _objects.Remove(go);
                _suspended.Remove(go);
                foreach (Component c in go._components)
                {
                    if (c is MonoBehaviour b)
                    {
                        _behaviours.Remove(b);
                        StopCoroutines(b, co => true);
                    }
                }
            }
            prefab._activeSelf = true;
            _prefabs[name] = prefab;
        }

        /// <summary>First live scene object with this name (or path "a/b"), active or not; null when none.</summary>
        public static GameObject Find(string name)
        {
            return FindByName(name, true);
        }

        // ---------------------------------------------------------------- registry

        internal static GameObject GetPrefab(string name)
        {
            GameObject prefab;
            return _prefabs.TryGetValue(name, out prefab) ? prefab : null;
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
            if (_suspendDepth > 0) _suspended.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                if (!go._destroyed) yield return go;
            }
        }

        internal static List<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in _objects)
            {
                if (!go._destroyed && go._transform._parent == null) roots.Add(go);
            }
            return roots;
        }

        internal static int RootIndex(Transform t) { return SceneRoots().IndexOf(t.gameObject); }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static GameObject FindByName(string name, bool includeInactive)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != parts[0] || (fromRoot && go._transform._parent != null)) continue;
                GameObject found = go;
                if (parts.Length > 1)
                {
                    Transform child = go._transform.Find(parts[1]);
                    if (child == null) continue;
                    found = child.gameObject;
                }
                if (includeInactive || found.activeInHierarchy) return found;
            }
            return null;
        }

        /// <summary>go and everything below it, parents before children.</summary>
        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go._transform, list);
            return list;
        }

        static void AddSubtree(Transform t, List<GameObject> list)
        {
            list.Add(t._gameObject);
            foreach (Transform child in t._children.ToArray()) AddSubtree(child, list);
        }

        // ---------------------------------------------------------------- components and messages

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go._destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: " + type + " is not a component type that can be added");
                return null;
            }
            if (type == typeof(Transform)) return go._transform;
            if (type == typeof(RectTransform))
            {
                if (!(go._transform is RectTransform)) ReplaceTransform(go);
                return go._transform;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && go.GetComponent(type) != null)
            {
                Debug.LogWarning("The component " + type.Name + " can't be added because " + go.name + " already contains the same component.");
                return null;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(require.m_Type0) == null) AddComponent(go, require.m_Type0);
            }
            Component c = CreateComponent(go, type);
            if (!go._isAsset) SyncActive(new List<GameObject> { go });
            return c;
        }

        static Component CreateComponent(GameObject go, Type type)
        {
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            c._gameObject = go;
            go._components.Add(c);
            if (c is MonoBehaviour b && !go._isAsset) _behaviours.Add(b);
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            Transform old = go._transform;
            RectTransform rt = new RectTransform();
            rt._gameObject = go;
            rt.CopyFrom(old, false);
            rt._parent = old._parent;
            if (old._parent != null) old._parent._children[old._parent._children.IndexOf(old)] = rt;
            foreach (Transform child in old._children)
            {
                child._parent = rt;
                rt._children.Add(child);
            }
            old._children.Clear();
            old._parent = null;
            old._destroyed = true;
            go._components[go._components.IndexOf(old)] = rt;
            go._transform = rt;
        }

        /// <summary>Brings the behaviours of these objects in line with their active state: a first Awake and OnEnable
        /// when active (and enabled), OnDisable when not; coroutines stop on inactive objects.</summary>
        internal static void SyncActive(List<GameObject> objects)
        {
            if (_suspendDepth > 0)
            {
                foreach (GameObject go in objects)
                {
                    if (!_suspended.Contains(go)) _suspended.Add(go);
                }
                return;
            }
            foreach (GameObject go in objects)
            {
                if (go._destroyed || go._isAsset) continue;
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b._destroyed) continue;
                    if (!b._awoken && go.activeInHierarchy && !go._destroying)
                    {
                        b._awoken = true;
                        Send(b, "Awake");
                    }
                    if (b._destroyed) continue;
                    bool active = go.activeInHierarchy;
                    bool shouldRun = active && b.enabled && b._awoken && !go._destroying;
                    if (shouldRun && !b._enabledCalled)
                    {
                        b._enabledCalled = true;
                        Send(b, "OnEnable");
                    }
                    else if (!shouldRun && b._enabledCalled)
                    {
                        b._enabledCalled = false;
                        Send(b, "OnDisable");
                    }
                    if (!active) StopCoroutines(b, co => true);
                }
            }
        }

        static void Suspend() { _suspendDepth++; }

        static void Resume()
        {
            if (--_suspendDepth > 0) return;
            List<GameObject> list = _suspended;
            _suspended = new List<GameObject>();
            SyncActive(list);
        }

        /// <summary>Runs build with messages held back, then sends Awake/OnEnable to what it made, as a scene load does.</summary>
        internal static void BuildSuspended(Action build)
        {
            Suspend();
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Resume();
            }
        }

        internal static void Send(MonoBehaviour b, string message)
        {
            MethodInfo method = FindMessage(b.GetType(), message);
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, null);
                if (result is IEnumerator routine && b.isActiveAndEnabled) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>The message method the most derived class declares (any access, no parameters).</summary>
        static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo method;
            if (_messages.TryGetValue((type, message), out method)) return method;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (method != null) break;
            }
            _messages[(type, message)] = method;
            return method;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                foreach (MonoBehaviour b in _behaviours.ToArray())
                {
                    if (b._started || !b._awoken || !b.isActiveAndEnabled) continue;
                    b._started = true;
                    any = true;
                    Send(b, "Start");
                }
                if (!any) return;
            }
        }

        static void EndDispatch()
        {
            if (--_dispatchDepth > 0) return;
            _dispatchDepth = 0;
            FlushDestroys();
            SceneManager.RunPendingLoads();
        }

        internal static bool InDispatch { get { return _dispatchDepth > 0; } }
        internal static void EnterDispatch() { _dispatchDepth++; }
        internal static void LeaveDispatch() { EndDispatch(); }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._owner == owner && match(co)) Finish(co);
            }
        }

        static void Finish(Coroutine co)
        {
            co._finished = true;
            _coroutines.Remove(co);
        }

        static void Step(Coroutine co)
        {
            co._waitingFor = null;
            while (!co._finished)
            {
                IEnumerator top = co._stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co._finished) return;
                if (!more)
                {
                    co._stack.Pop();
                    if (co._stack.Count > 0) continue;
                    Finish(co);
                    foreach (Coroutine waiting in _coroutines.ToArray())
                    {
                        if (waiting._waitingFor == co && !waiting._finished) Step(waiting);
                    }
                    return;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._waitingFor = current ?? NextFrame;
                co._yieldFrame = _frameCount;
                if (current is WaitForSeconds wait) co._resumeAt = _time + wait._seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            object w = co._waitingFor;
            if (w is Coroutine other) return other._finished;
            if (w is AsyncOperation op) return op.isDone;
            // Any other yielded value that reaches this point, such as WaitForEndOfFrame, waits
            // for the next Tick; in Unity, WaitForEndOfFrame resumes at the end of the same frame,
            // and WaitForFixedUpdate resumes after the next physics step.
            if (_frameCount <= co._yieldFrame) return false;
            if (w is WaitForSeconds) return _time + 1e-5 >= co._resumeAt;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._finished) continue;
                MonoBehaviour owner = co._owner;
                if (owner._destroyed || !owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co)) Step(co);
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void Destroy(Object obj)
        {
            if ((object)obj == null || obj._destroyed) return;
            if (IsAsset(obj))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ").");
                return;
            }
            if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
        }

        static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?._gameObject;
            return go != null && go._isAsset;
        }

        static void FlushDestroys()
        {
            while (_pendingDestroy.Count > 0)
            {
                Object obj = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj._destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj._destroyed = true;
        }

        static void DestroyGameObject(GameObject root)
        {
            if (root._destroying) return;
            List<GameObject> subtree = Subtree(root);
            foreach (GameObject go in subtree) go._destroying = true;
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour b && b._enabledCalled)
                    {
                        b._enabledCalled = false;
                        Send(b, "OnDisable");
                    }
                }
            }
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go._components.ToArray())
                {
                    if (c is MonoBehaviour b && b._awoken && !b._destroyed) Send(b, "OnDestroy");
                }
            }
            Transform t = root._transform;
            if (t._parent != null) t._parent._children.Remove(t);
            t._parent = null;
            foreach (GameObject go in subtree)
            {
                foreach (Component c in go._components) MarkDestroyed(c);
                go._destroyed = true;
                _objects.Remove(go);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b._enabledCalled)
                {
                    b._enabledCalled = false;
                    Send(b, "OnDisable");
                }
                if (b._awoken) Send(b, "OnDestroy");
            }
            if (c._gameObject != null) c._gameObject._components.Remove(c);
            MarkDestroyed(c);
        }

        static void MarkDestroyed(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour b)
            {
                _behaviours.Remove(b);
                StopCoroutines(b, co => true);
            }
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?._gameObject;
            if (go == null) return;
            if (go._transform._parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects (" + go.name + ").");
                return;
            }
            // The object stays among the scene roots here (SceneRoots, RootIndex); Unity moves it
            // into a separate DontDestroyOnLoad scene, taking it out of the active scene's roots.
            go._dontDestroyOnLoad = true;
        }

        /// <summary>Destroys at once every root object that is not kept across loads (a single scene load).</summary>
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in SceneRoots())
            {
                if (!go._dontDestroyOnLoad) DestroyGameObject(go);
            }
            FlushDestroys();
        }

        // ---------------------------------------------------------------- instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if ((object)original == null || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?._gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            Suspend();
            try
            {
                List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
                clone = CloneTree(source, map, pairs);
                foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map, 0);
                clone.name = source.name + "(Clone)";
                Transform t = clone._transform, s = source._transform;
                if (parent != null && !worldPositionStays)
                {
                    t.SetParent(parent, false);
                }
                else
                {
                    t.CopyFrom(s, true);
                    if (parent != null) t.SetParent(parent, true);
                }
            }
            finally
            {
                Resume();
            }
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = source._transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            go._activeSelf = source._activeSelf;
            map[source] = go;
            map[source._transform] = go._transform;
            pairs.Add(new KeyValuePair<Component, Component>(source._transform, go._transform));
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component copy = CreateComponent(go, c.GetType());
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source._transform._children)
            {
                GameObject childCopy = CloneTree(child._gameObject, map, pairs);
                childCopy._transform._parent = go._transform;
                go._transform._children.Add(childCopy._transform);
            }
            return go;
        }

        /// <summary>Copies the serialized fields as Unity does (engine types: all but [NonSerialized]; script types:
        /// public or [SerializeField]); references to objects inside the copied hierarchy point to the copies.</summary>
        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engineType && ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly)) continue;
                    object copy;
                    if (TryCopyValue(f.GetValue(source), map, depth, out copy)) f.SetValue(target, copy);
                }
            }
        }

        static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null) return true;
            if (value is Object uo)
            {
                Object mapped;
                if (map.TryGetValue(uo, out mapped)) copy = mapped;
                return true;
            }
            Type type = value.GetType();
            // Any struct is copied whole, with every field; Unity serializes only structs marked
            // [Serializable] and its own types such as Vector3, so in a Unity clone a field
            // holding a plain struct keeps its default.
            if (type.IsPrimitive || type.IsEnum || type.IsValueType || value is string) return true;
            // A UnityEvent is not copied here, so the clone keeps the event its own initializer
            // made and not the original's inspector-set listeners; Unity serializes those
            // persistent listeners and gives them to the clone.
            if (value is Delegate || value is Events.UnityEventBase || depth >= 10) return false;
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copyArray = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    object item;
                    if (!TryCopyValue(array.GetValue(i), map, depth + 1, out item)) return false;
                    copyArray.SetValue(item, i);
                }
                copy = copyArray;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    object item;
                    if (!TryCopyValue(element, map, depth + 1, out item)) return false;
                    list.Add(item);
                }
                copy = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.IsAbstract)
            {
                object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, instance, map, depth + 1);
                copy = instance;
                return true;
            }
            return false;
        }
    }

    /// <summary>Frame time, advanced only by Engine.Tick.</summary>
    public static class Time
    {
        public static float time { get { return (float)Engine._time; } }

        public static float timeScale
        {
            get { return Engine._timeScale; }
            set { Engine._timeScale = value < 0f ? 0f : value; }
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
