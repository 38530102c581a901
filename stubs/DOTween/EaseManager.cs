// Stand-in for DOTween's EaseManager: Penner's ease equations, giving the eased fraction for a time within a duration.
using System;

namespace DG.Tweening
{
    public static class EaseManager
    {
        private const double HalfPi = Math.PI / 2, TwoPi = Math.PI * 2;

        /// <summary>Eased fraction (0 at time 0, exactly 1 at the duration) for the given ease.</summary>
        public static float Evaluate(Ease ease, float time, float duration, float overshootOrAmplitude, float period)
        {
            if (time <= 0f) return 0f;
            if (time >= duration) return 1f;
            double t = time / duration, s = overshootOrAmplitude;
            switch (ease == Ease.Unset ? DOTween.defaultEaseType : ease)
            {
                case Ease.Linear: return (float)t;
                case Ease.InSine: return (float)(1 - Math.Cos(t * HalfPi));
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine: return (float)(-0.5 * (Math.Cos(Math.PI * t) - 1));
                case Ease.InQuad: return (float)(t * t);
                case Ease.OutQuad: return (float)(-t * (t - 2));
                case Ease.InOutQuad: return (float)(t < 0.5 ? 2 * t * t : -0.5 * ((2 * t - 1) * (2 * t - 3) - 1));
                case Ease.InCubic: return (float)(t * t * t);
                case Ease.OutCubic: return (float)((t - 1) * (t - 1) * (t - 1) + 1);
                case Ease.InOutCubic: return (float)(t < 0.5 ? 4 * t * t * t : 0.5 * (Math.Pow(2 * t - 2, 3) + 2));
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return (float)(1 - Math.Pow(t - 1, 4));
                case Ease.InOutQuart: return (float)(t < 0.5 ? 8 * Math.Pow(t, 4) : 1 - 8 * Math.Pow(t - 1, 4));
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return (float)(Math.Pow(t - 1, 5) + 1);
                case Ease.InOutQuint: return (float)(t < 0.5 ? 16 * Math.Pow(t, 5) : 0.5 * (Math.Pow(2 * t - 2, 5) + 2));
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo: return (float)(t < 0.5 ? 0.5 * Math.Pow(2, 10 * (2 * t - 1)) : 0.5 * (2 - Math.Pow(2, -10 * (2 * t - 1))));
                case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return (float)(t < 0.5 ? 0.5 * (1 - Math.Sqrt(1 - 4 * t * t)) : 0.5 * (Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1));
                case Ease.InBack: return (float)(t * t * ((s + 1) * t - s));
                case Ease.OutBack: return (float)((t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1);
                case Ease.InOutBack:
                    s *= 1.525;
                    return (float)(t < 0.5 ? 0.5 * (4 * t * t * ((s + 1) * 2 * t - s)) : 0.5 * ((2 * t - 2) * (2 * t - 2) * ((s + 1) * (2 * t - 2) + s) + 2));
                case Ease.InElastic: return (float)-Elastic(t - 1, 10 * (t - 1), s, period == 0 ? 0.3 : period);
                case Ease.OutElastic: return (float)(Elastic(t, -10 * t, s, period == 0 ? 0.3 : period) + 1);
                case Ease.InOutElastic:
                    double p = period == 0 ? 0.45 : period, u = 2 * t - 1;
                    return (float)(t < 0.5 ? -0.5 * Elastic(u, 10 * u, s, p) : 0.5 * Elastic(u, -10 * u, s, p) + 1);
                case Ease.InBounce: return (float)(1 - Bounce(1 - t));
                case Ease.OutBounce: return (float)Bounce(t);
                case Ease.InOutBounce: return (float)(t < 0.5 ? 0.5 * (1 - Bounce(1 - 2 * t)) : 0.5 * Bounce(2 * t - 1) + 0.5);
                // An ease not listed here, such as the Flash eases, falls back to linear in this
                // stub, whereas DOTween's own EaseManager computes the Flash eases and falls back
                // to OutQuad.
                default: return (float)t;
            }
        }

        // a·2^exp·sin((u − shift)·2π/p): the decaying wave the elastic eases are built from.
        private static double Elastic(double u, double exp, double a, double p)
        {
            double shift;
            if (a < 1) { a = 1; shift = p / 4; }
            else shift = p / TwoPi * Math.Asin(1 / a);
            return a * Math.Pow(2, exp) * Math.Sin((u - shift) * TwoPi / p);
        }

        private static double Bounce(double t)
        {
            if (t < 1 / 2.75) return 7.5625 * t * t;
            if (t < 2 / 2.75) { t -= 1.5 / 2.75; return 7.5625 * t * t + 0.75; }
            if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return 7.5625 * t * t + 0.9375; }
            t -= 2.625 / 2.75;
            return 7.5625 * t * t + 0.984375;
        }
    }
}
