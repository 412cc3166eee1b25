// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners run in the order added; changes made while invoking apply from the next invoke. As in Unity, a
    /// listener whose target is a destroyed object is skipped.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> _listeners = new List<Delegate>();

        protected void Add(Delegate listener) { if (listener != null) _listeners.Add(listener); }
        protected void Remove(Delegate listener) { _listeners.Remove(listener); }
        protected Delegate[] Listeners { get { return _listeners.FindAll(d => !(d.Target is UnityEngine.Object o) || o).ToArray(); } }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Listeners) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Listeners) ((UnityAction<T0>)d)(arg0); }
    }
}
