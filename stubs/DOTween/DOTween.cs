// Stand-in for DOTween's DG.Tweening.DOTween: creates, kills and (host hook ManualUpdate) advances tweens.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> _tweens = new List<Tween>();

        // Host hook: Engine.Tick calls this once per frame.
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // This stub advances every active tween with deltaTime and ignores unscaledDeltaTime.
            // DOTween's ManualUpdate advances only tweens set to the manual update type, and uses
            // the unscaled time for those that are independent of time scale.
            foreach (var t in _tweens.ToArray())
            {
                if (!t.Active) continue;
                if (t.TargetDestroyed) { t.DoKill(); continue; }
                t.Advance(deltaTime);
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Lerp));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration, Lerp));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        // Kills the tweens whose id or target is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in _tweens.ToArray())
            {
                if (!t.Active || !(Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId))) continue;
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in _tweens.ToArray())
            {
                if (!t.Active) continue;
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            _tweens.Clear();
            return n;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            t.DelayLeft = t.Delay;
            _tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove(t);
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        internal static Color Lerp(Color a, Color b, float t) { return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t); }
    }
}
