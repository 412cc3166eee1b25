// Stand-in for Unity's UnityEngine.MonoBehaviour and its coroutines (Coroutine, WaitForSeconds, AsyncOperation).
// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are sent by Engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken;
        [NonSerialized] internal bool _enabledCalled;
        [NonSerialized] internal bool _started;

        /// <summary>Runs the routine at once up to its first yield; it goes on in later frames (Engine.Tick).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (_destroyed || _gameObject == null || !_gameObject.activeInHierarchy || _gameObject._isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yield it to wait until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _finished;
        internal object _waitingFor;
        internal double _resumeAt;
        internal int _yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
            _stack.Push(routine);
        }
    }

    /// <summary>Waits the given scaled seconds (Time.time).</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    /// <summary>An operation finished by a later frame; yield it to wait for it.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        internal void Complete() { isDone = true; }
    }
}
