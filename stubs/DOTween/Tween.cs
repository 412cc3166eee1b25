// Stand-in for DOTween's DG.Tweening.Tween / Tweener / Sequence: tweens advanced by DOTween.ManualUpdate.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        public object id;
        public object target;
        internal float Duration;
        internal float Delay;
        internal float DelayLeft;
        internal int Loops = 1;
        internal LoopType LoopKind = LoopType.Restart;
        internal Ease EaseType = Ease.OutQuad;
        internal bool Active = true;
        internal bool Started;
        internal bool Completed;
        internal bool Nested;
        internal int CompletedLoops;
        internal float Time; // position inside the current loop
        /// <summary>
        /// Only start, complete and kill callbacks exist here, while DOTween's tweens also offer
        /// OnUpdate, OnStepComplete, OnPlay, OnPause and others.
        /// </summary>
        internal TweenCallback onStart, onComplete, onKill;

        // Called once when the tween starts playing (after its delay): captures start values.
        internal virtual void Startup() { }

        // Shows the tween at the given eased fraction (0..1) of one loop.
        internal abstract void Apply(float eased, float position, bool withCallbacks);

        internal bool Backwards { get { return LoopKind == LoopType.Yoyo && CompletedLoops % 2 == 1; } }

        internal void Render(float position, bool withCallbacks)
        {
            float t = Duration > 0 ? Math.Clamp(position / Duration, 0f, 1f) : 1f;
            if (Backwards) t = 1f - t;
            float eased = EaseFunctions.Evaluate(EaseType, t);
            Apply(eased, eased * Duration, withCallbacks);
        }

        // Advances by dt seconds, firing callbacks; a finished tween is killed (DOTween's default autoKill).
        internal void Advance(float dt)
        {
            if (!Active || Completed) return;
            if (DelayLeft > 0)
            {
                DelayLeft -= dt;
                if (DelayLeft > 0) return;
                dt = -DelayLeft;
                DelayLeft = 0;
            }
            if (!Started)
            {
                Started = true;
                Startup();
                onStart?.Invoke();
                if (!Active) return;
            }
            Time += dt;
            while (true)
            {
                if (Time < Duration)
                {
                    Render(Time, true);
                    break;
                }
                Render(Duration, true);
                if (!Active) return;
                CompletedLoops++;
                if ((Loops >= 0 && CompletedLoops >= Loops) || Duration <= 0)
                {
                    Completed = true;
                    break;
                }
                Time -= Duration;
                OnLoopRestart();
            }
            if (Completed && Active)
            {
                onComplete?.Invoke();
                if (!Nested) DoKill();
            }
        }

        internal virtual void OnLoopRestart() { }

        internal void DoComplete()
        {
            if (!Active || Completed || Loops < 0) return;
            if (!Started) { Started = true; Startup(); }
            DelayLeft = 0;
            CompletedLoops = Math.Max(0, Loops - 1);
            Time = Duration;
            Render(Duration, false);
            CompletedLoops = Loops;
            Completed = true;
            onComplete?.Invoke();
        }

        internal virtual void DoKill()
        {
            if (!Active) return;
            Active = false;
            DOTween.Remove(this);
            onKill?.Invoke();
        }

        // A tween whose target was destroyed (engine fake null) is not animated further.
        internal bool TargetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // Tweens one value from what the getter gives at start-up to the end value.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> _getter;
        readonly DOSetter<T> _setter;
        readonly T _endValue;
        readonly Func<T, T, float, T> _lerp;
        T _start;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            _getter = getter; _setter = setter; _endValue = endValue; Duration = duration; _lerp = lerp;
        }

        internal override void Startup()
        {
            _start = _getter();
        }

        internal override void Apply(float eased, float position, bool withCallbacks)
        {
            _setter(_lerp(_start, _endValue, eased));
        }
    }

    // Tweens with their own per-frame rule (rotation, blendable "by" tweens): startup returns the apply step.
    internal sealed class CustomTweener : Tweener
    {
        readonly Func<Action<float>> _startup;
        Action<float> _apply;

        internal CustomTweener(float duration, Func<Action<float>> startup)
        {
            Duration = duration; _startup = startup;
        }

        internal override void Startup() { _apply = _startup(); }

        internal override void Apply(float eased, float position, bool withCallbacks) { _apply?.Invoke(eased); }
    }

    /// <summary>
    /// This Sequence can only append tweens, intervals and callbacks, while DOTween's Sequence also
    /// has Join, Insert, Prepend and their interval and callback forms.
    /// </summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float Time;
            public Tween Tween;
            public TweenCallback Callback;
            public bool Done;
        }

        readonly List<Item> _items = new List<Item>();

        internal Sequence() { EaseType = Ease.Linear; }

        public Sequence Append(Tween t) { Add(Duration, t); return this; }
        public Sequence AppendInterval(float interval) { Duration += interval; return this; }

        public Sequence AppendCallback(TweenCallback callback)
        {
            _items.Add(new Item { Time = Duration, Callback = callback });
            return this;
        }

        void Add(float at, Tween t)
        {
            if (t == null) return;
            DOTween.Remove(t);
            t.Nested = true;
            float length = t.Loops < 0 ? t.Duration : t.Duration * t.Loops;
            _items.Add(new Item { Time = at + t.Delay, Tween = t });
            Duration = Math.Max(Duration, at + t.Delay + length);
        }

        internal override void OnLoopRestart()
        {
            foreach (var item in _items)
            {
                item.Done = false;
                if (item.Tween != null) { item.Tween.Time = 0; item.Tween.CompletedLoops = 0; item.Tween.Completed = false; }
            }
        }

        internal override void Apply(float eased, float position, bool withCallbacks)
        {
            foreach (var item in _items.ToArray())
            {
                if (!Active) return;
                if (item.Done || position < item.Time) continue;
                if (item.Callback != null)
                {
                    item.Done = true;
                    if (withCallbacks) item.Callback();
                    continue;
                }
                Tween t = item.Tween;
                if (!t.Active) { item.Done = true; continue; }
                if (!t.Started) { t.Started = true; t.Startup(); t.onStart?.Invoke(); }
                float local = position - item.Time;
                int loops = t.Loops < 0 ? 1 : Math.Max(1, t.Loops);
                float end = t.Duration * loops;
                if (local >= end)
                {
                    t.CompletedLoops = loops - 1;
                    t.Render(t.Duration, withCallbacks);
                    t.CompletedLoops = loops;
                    t.Completed = true;
                    item.Done = true;
                    t.onComplete?.Invoke();
                }
                else
                {
                    t.CompletedLoops = t.Duration > 0 ? (int)(local / t.Duration) : 0;
                    t.Render(local - t.CompletedLoops * t.Duration, withCallbacks);
                }
            }
        }

        internal override void DoKill()
        {
            if (!Active) return;
            foreach (var item in _items)
                if (item.Tween != null && item.Tween.Active) item.Tween.DoKill();
            base.DoKill();
        }
    }
}
