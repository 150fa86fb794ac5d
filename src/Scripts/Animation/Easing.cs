/*
 * Static easing curves that map a progress value k, normally 0 to 1, to an eased value that starts
 * at 0 and ends at 1. Each family has In, Out and InOut forms. Out mirrors In, and InOut doubles
 * k, runs the In half below 1 and the Out half above it, then scales both halves into 0 to 0.5 and
 * 0.5 to 1. Several formulas change k inside the expression, which C# evaluates left to right, so
 * later reads of k see the changed value.
 */
using UnityEngine;

public class Easing
{
    public static float Linear(float k)
    {
        return k;
    }

    public class Quadratic
    {
        public static float In(float k)
        {
            return k * k;
        }

        public static float Out(float k)
        {
            // This equals 1 - (1-k)², so k=0.5 gives 0.75.
            return k * (2f - k);
        }

        public static float InOut(float k)
        {
            // The assignment doubles k before the compare. For k=0.75, k becomes 1.5 and takes the
            // second branch: --k gives 0.5, 0.5*(0.5-2)-1 = -1.75, and -0.5 * -1.75 = 0.875.
            if ((k *= 2f) < 1f) {
                return 0.5f * k * k;
            }

            return -0.5f * (--k * (k - 2f) - 1f);
        }
    }

    public class Cubic
    {
        public static float In(float k)
        {
            return k * k * k;
        }

        public static float Out(float k)
        {
            // --k runs first, so k*k uses the decremented value. For k=0.5, k becomes -0.5 and the
            // result is 1 - 0.125 = 0.875.
            return 1f + (--k) * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) {
                return 0.5f * k * k * k;
            }

            // k -= 2 moves the second half into -1..0, so at k=1 (2 after doubling) the result is
            // 0.5*(0+2) = 1.
            return 0.5f * ((k -= 2f) * k * k + 2f);
        }
    }

    public class Quartic
    {
        public static float In(float k)
        {
            return k * k * k * k;
        }

        public static float Out(float k)
        {
            return 1f - (--k) * k * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) {
                return 0.5f * k * k * k * k;
            }

            return -0.5f * ((k -= 2f) * k * k * k - 2f);
        }
    }

    public class Quintic
    {
        public static float In(float k)
        {
            return k * k * k * k * k;
        }

        public static float Out(float k)
        {
            return 1f + (--k) * k * k * k * k;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) {
                return 0.5f * k * k * k * k * k;
            }

            return 0.5f * ((k -= 2f) * k * k * k * k + 2f);
        }
    }

    public class Sinusoidal
    {
        public static float In(float k)
        {
            return 1f - Mathf.Cos(k * Mathf.PI / 2f);
        }

        public static float Out(float k)
        {
            return Mathf.Sin(k * Mathf.PI / 2f);
        }

        public static float InOut(float k)
        {
            return 0.5f * (1f - Mathf.Cos(Mathf.PI * k));
        }
    }

    public class Exponential
    {
        public static float In(float k)
        {
            // 1024^(k-1) equals 2^(10(k-1)), which gives 1/1024 rather than 0 at k=0, so that end
            // is forced to 0.
            return k == 0 ? 0f : Mathf.Pow(1024, k - 1f);
        }

        public static float Out(float k)
        {
            // Without this case k=1 would give 1 - 2^-10, just short of 1.
            return k == 1f ? 1f : 1f - Mathf.Pow(2, -10 * k);
        }

        public static float InOut(float k)
        {
            if (k == 0f) {
                return 0f;
            }

            if (k == 1f) {
                return 1f;
            }

            if ((k *= 2f) < 1f) {
                return 0.5f * Mathf.Pow(1024, k - 1f);
            }

            return 0.5f * (-Mathf.Pow(2, -10 * (k - 1f)) + 2f);
        }
    }

    public class Circular
    {
        public static float In(float k)
        {
            // Expects k in 0..1; outside that range the argument of the square root goes negative.
            return 1f - Mathf.Sqrt(1f - k * k);
        }

        public static float Out(float k)
        {
            // --k turns this into sqrt(1 - (k-1)²), a quarter circle rising to 1 at k=1.
            return Mathf.Sqrt(1f - (--k) * k);
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) {
                return -0.5f * (Mathf.Sqrt(1f - k * k) - 1f);
            }

            return 0.5f * (Mathf.Sqrt(1f - (k -= 2f) * k) + 1f);
        }
    }

    public class Elastic
    {
        public static float In(float k)
        {
            if (k == 0f) {
                return 0f;
            }

            if (k == 1f) {
                return 1f;
            }

            // k -= 1 shifts k inside the power, and the sine then reads the shifted k. The sine
            // has a period of 0.4 in k, which gives the oscillation before the end.
            return -Mathf.Pow(2, 10 * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2f * Mathf.PI) / 0.4f);
        }

        public static float Out(float k)
        {
            if (k == 0f) {
                return 0f;
            }

            if (k == 1f) {
                return 1f;
            }

            // The oscillation shrinks as 2^(-10k) and settles on 1.
            return Mathf.Pow(2, -10 * k) * Mathf.Sin((k - 0.1f) * (2f * Mathf.PI) / 0.4f) + 1f;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) {
                return -0.5f * Mathf.Pow(2, 10 * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2f * Mathf.PI) / 0.4f);
            }

            return Mathf.Pow(2, -10 * (k -= 1f)) * Mathf.Sin((k - 0.1f) * (2f * Mathf.PI) / 0.4f) * 0.5f + 1f;
        }
    }

    public class Back
    {
        /// <summary>
        /// s sets how far the curve overshoots, and s2 is a larger overshoot used only by InOut.
        /// </summary>
        static float s = 1.70158f;
        static float s2 = s * 1.525f;

        public static float In(float k)
        {
            // This dips below 0 before rising. For k=0.5: 0.25 * (2.70158*0.5 - 1.70158) ≈ -0.088.
            return k * k * ((s + 1f) * k - s);
        }

        public static float Out(float k)
        {
            return (k -= 1f) * k * ((s + 1f) * k + s) + 1f;
        }

        public static float InOut(float k)
        {
            if ((k *= 2f) < 1f) {
                return 0.5f * (k * k * ((s2 + 1f) * k - s2));
            }

            return 0.5f * ((k -= 2f) * k * ((s2 + 1f) * k + s2) + 2f);
        }
    }

    public class Bounce
    {
        public static float In(float k)
        {
            // Bounce.In is Out run backwards in time and flipped, so the bounces come at the
            // start.
            return 1f - Out(1f - k);
        }

        public static float Out(float k)
        {
            // 7.5625 is 2.75², so the first parabola reaches exactly 1 at k = 1/2.75. Each later
            // segment is a smaller parabola whose low point is 0.75, 0.9375 and 0.984375 in turn,
            // which makes the bounces shrink.
            if (k < (1f / 2.75f)) {
                return 7.5625f * k * k;
            }

            if (k < (2f / 2.75f)) {
                return 7.5625f * (k -= 1.5f / 2.75f) * k + 0.75f;
            }

            if (k < (2.5 / 2.75f)) {
                return 7.5625f * (k -= 2.25f / 2.75f) * k + 0.9375f;
            }

            return 7.5625f * (k -= 2.625f / 2.75f) * k + 0.984375f;
        }

        public static float InOut(float k)
        {
            if (k < 0.5f) {
                // Each half squeezes a full Bounce curve into half the time and half the height.
                return In(k * 2f) * 0.5f;
            }

            return Out(k * 2f - 1f) * 0.5f + 0.5f;
        }
    }
}
