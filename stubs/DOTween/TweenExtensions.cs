// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: chained settings and control of a tween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { if (t != null) t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { if (t != null) t.target = target; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.EaseType = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && !t.Started) { t.Delay = delay; t.DelayLeft = delay; }
            return t;
        }

        // loops = -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t != null && !t.Started) { t.Loops = loops == 0 ? 1 : loops; t.LoopKind = loopType; }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        // Like DOTween, a null or already killed tween is ignored; complete jumps to the end first (OnComplete fires).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.Active) return;
            if (complete) t.DoComplete();
            t.DoKill();
        }
    }
}
