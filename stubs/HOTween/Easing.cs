// Stand-in for HOTween's easing equations: the ease curves src asks for, as functions of the tween's
// position (0..1) giving the share of the way to the end value.
using System;

namespace Holoville.HOTween
{
    internal static class Easing
    {
        private const float BackOvershoot = 1.70158f;

        /// <summary>
        /// EaseOutElastic takes its amplitude and period (seconds; 0 picks 0.3 of the duration) as Punch gives them.
        /// </summary>
        public static float Ease(EaseType ease, float t, float duration, float amplitude, float period)
        {
            double p = t;
            switch (ease)
            {
                case EaseType.Linear: return t;
                case EaseType.EaseInSine: return (float)(1 - Math.Cos(p * Math.PI / 2));
                case EaseType.EaseOutSine: return (float)Math.Sin(p * Math.PI / 2);
                case EaseType.EaseOutQuad: return (float)(1 - (1 - p) * (1 - p));
                case EaseType.EaseInCubic: return (float)(p * p * p);
                case EaseType.EaseOutCubic: return (float)(1 - Math.Pow(1 - p, 3));
                case EaseType.EaseInOutQuart: return (float)(p < 0.5 ? 8 * Math.Pow(p, 4) : 1 - Math.Pow(-2 * p + 2, 4) / 2);
                case EaseType.EaseOutExpo: return p >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * p));
                case EaseType.EaseInOutExpo:
                    if (p <= 0 || p >= 1)
                    {
                        return (float)p;
                    }
                    return (float)(p < 0.5 ? Math.Pow(2, 20 * p - 10) / 2 : (2 - Math.Pow(2, -20 * p + 10)) / 2);
                case EaseType.EaseOutCirc: return (float)Math.Sqrt(1 - (p - 1) * (p - 1));
                case EaseType.EaseOutBack:
                    return (float)(1 + (BackOvershoot + 1) * Math.Pow(p - 1, 3) + BackOvershoot * Math.Pow(p - 1, 2));
                case EaseType.EaseOutBounce: return (float)Bounce(p);
                case EaseType.EaseOutElastic: return (float)Elastic(p, duration, amplitude, period);
            }
            // Any ease type not handled above runs as linear in this stub, whereas HOTween gives
            // each of its ease types its own curve.
            return t;
        }

        private static double Bounce(double p)
        {
            const double n = 7.5625;
            const double d = 2.75;
            if (p < 1 / d)
            {
                return n * p * p;
            }
            if (p < 2 / d)
            {
                p -= 1.5 / d;
                return n * p * p + 0.75;
            }
            if (p < 2.5 / d)
            {
                p -= 2.25 / d;
                return n * p * p + 0.9375;
            }
            p -= 2.625 / d;
            return n * p * p + 0.984375;
        }

        private static double Elastic(double p, float duration, float amplitude, float period)
        {
            if (p <= 0 || p >= 1 || duration <= 0)
            {
                return p <= 0 ? 0 : 1;
            }
            double periodShare = period > 0 ? period / duration : 0.3;
            double a = amplitude;
            double shift;
            if (a < 1)
            {
                a = 1;
                shift = periodShare / 4;
            }
            else
            {
                shift = periodShare / (2 * Math.PI) * Math.Asin(1 / a);
            }
            return a * Math.Pow(2, -10 * p) * Math.Sin((p - shift) * (2 * Math.PI) / periodShare) + 1;
        }
    }
}
