// Stand-in for DOTween's ShortcutExtensions (and its UI/Audio modules): the DO... tweens the game calls on engine components, each targeting its component.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public static class ShortcutExtensions
    {
        static Tweener FloatTo(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            return DOTween.To(getter, setter, end, duration).SetTarget(target);
        }

        // Transform
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            // DOTween's DOMove, DOLocalMoveY and DOAnchorPosY also take an optional snapping flag,
            // which these shortcuts lack.
            return DOTween.To(() => t.position, v => t.position = v, endValue, duration).SetTarget(t);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return FloatTo(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), endValue, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.To(() => t.localScale, v => t.localScale = v, endValue, duration).SetTarget(t);
        }

        // Fast turns the shortest way, FastBeyond360 goes to the exact angles, the Add modes turn by the given angles.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var tween = new CustomTweener(duration, () =>
            {
                Vector3 start = t.eulerAngles;
                Vector3 to = endValue;
                // Both Add modes here add endValue to the Euler angles and lerp them, whereas
                // DOTween turns about the world axes for WorldAxisAdd and the local axes for
                // LocalAxisAdd, as Transform.Rotate does.
                if (mode == RotateMode.Fast)
                    to = new Vector3(start.x + Shortest(start.x, endValue.x), start.y + Shortest(start.y, endValue.y), start.z + Shortest(start.z, endValue.z));
                else if (mode != RotateMode.FastBeyond360)
                    to = new Vector3(start.x + endValue.x, start.y + endValue.y, start.z + endValue.z);
                return e => t.eulerAngles = DOTween.Lerp(start, to, e);
            });
            return DOTween.Add(tween).SetTarget(t);
        }

        static float Shortest(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        // Adds byValue to the scale over the duration, step by step, so it blends with other tweens on the scale.
        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 byValue, float duration)
        {
            var tween = new CustomTweener(duration, () =>
            {
                float last = 0f;
                return e =>
                {
                    float d = e - last;
                    last = e;
                    Vector3 s = t.localScale;
                    t.localScale = new Vector3(s.x + byValue.x * d, s.y + byValue.y * d, s.z + byValue.z * d);
                };
            });
            return DOTween.Add(tween).SetTarget(t);
        }

        // RectTransform
        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration)
        {
            return FloatTo(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);
        }

        // Graphic (Image, TextMeshProUGUI)
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return DOTween.To(() => g.color, c => g.color = c, endValue, duration).SetTarget(g);
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return FloatTo(g, () => g.color.a, a => { Color c = g.color; g.color = new Color(c.r, c.g, c.b, a); }, endValue, duration);
        }

        // AudioSource volume
        public static Tweener DOFade(this AudioSource source, float endValue, float duration)
        {
            return FloatTo(source, () => source.volume, v => source.volume = v, Mathf.Clamp01(endValue), duration);
        }

        // Kills the tweens targeting this component.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
