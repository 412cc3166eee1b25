// Stand-in for DOTween's DG.Tweening.Ease: the standard easing curves, one plain formula each.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// This stub lacks the Circ, Elastic, Bounce and Flash eases that DOTween's Ease enum has.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InBack, OutBack, InOutBack
    }

    internal static class EaseFunctions
    {
        /// <summary>
        /// The overshoot of the Back eases is fixed here, whereas DOTween uses the overshoot passed
        /// to SetEase.
        /// </summary>
        const float Back = 1.70158f;

        // t in 0..1 -> eased fraction (Back and Elastic overshoot).
        internal static float Evaluate(Ease ease, float t)
        {
            double x = t;
            switch (ease)
            {
                case Ease.InSine: return (float)(1 - Math.Cos(x * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * x) - 1) / 2);
                case Ease.InQuad: return (float)(x * x);
                case Ease.OutQuad: return (float)(1 - (1 - x) * (1 - x));
                case Ease.InOutQuad: return (float)(x < 0.5 ? 2 * x * x : 1 - Math.Pow(-2 * x + 2, 2) / 2);
                case Ease.InCubic: return (float)(x * x * x);
                case Ease.OutCubic: return (float)(1 - Math.Pow(1 - x, 3));
                case Ease.InOutCubic: return (float)(x < 0.5 ? 4 * x * x * x : 1 - Math.Pow(-2 * x + 2, 3) / 2);
                case Ease.InQuart: return (float)Math.Pow(x, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(1 - x, 4));
                case Ease.InOutQuart: return (float)(x < 0.5 ? 8 * Math.Pow(x, 4) : 1 - Math.Pow(-2 * x + 2, 4) / 2);
                case Ease.InQuint: return (float)Math.Pow(x, 5);
                case Ease.OutQuint: return (float)(1 - Math.Pow(1 - x, 5));
                case Ease.InOutQuint: return (float)(x < 0.5 ? 16 * Math.Pow(x, 5) : 1 - Math.Pow(-2 * x + 2, 5) / 2);
                case Ease.InExpo: return (float)(x == 0 ? 0 : Math.Pow(2, 10 * x - 10));
                case Ease.OutExpo: return (float)(x == 1 ? 1 : 1 - Math.Pow(2, -10 * x));
                case Ease.InOutExpo:
                    if (x == 0 || x == 1) return t;
                    return (float)(x < 0.5 ? Math.Pow(2, 20 * x - 10) / 2 : (2 - Math.Pow(2, -20 * x + 10)) / 2);
                case Ease.InBack: return (float)((Back + 1) * x * x * x - Back * x * x);
                case Ease.OutBack: return (float)(1 + (Back + 1) * Math.Pow(x - 1, 3) + Back * Math.Pow(x - 1, 2));
                case Ease.InOutBack:
                    double b2 = Back * 1.525;
                    return (float)(x < 0.5 ? Math.Pow(2 * x, 2) * ((b2 + 1) * 2 * x - b2) / 2
                        : (Math.Pow(2 * x - 2, 2) * ((b2 + 1) * (x * 2 - 2) + b2) + 2) / 2);
                // Unset always gives OutQuad here, whereas DOTween uses DOTween.defaultEaseType,
                // which is OutQuad unless it has been changed.
                case Ease.Unset: return Evaluate(Ease.OutQuad, t);
                default: return t;
            }
        }
    }
}
