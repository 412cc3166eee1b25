// Stand-in for Unity's UnityEngine.Object: fake null after Destroy, names, Instantiate, Destroy, FindObjectOfType(s),
// DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _nextId;

        [NonSerialized] internal readonly int _instanceId = ++_nextId;
        [NonSerialized] internal bool _destroyed;
        string _name;

        public virtual string name
        {
            get { return _name ?? string.Empty; }
            set { _name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return _instanceId; }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        static bool IsNull(Object o) { return (object)o == null || o._destroyed; }

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        // Destruction (applied at the end of the current frame, see Engine)
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }

        // Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, worldPositionStays);
        }

        // Find (live scene objects on active game objects, in creation order)
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindObjects(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T))) found.Add((T)o);
            return found.ToArray();
        }
    }
}
