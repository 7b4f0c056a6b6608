using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Easing curves in the usual (t, b, c, d) form: t is the time passed, b the start value, c
    /// the change and d the duration.
    /// </summary>
    public static class EasingLerps
    {
        public enum EasingLerpsType
        {
            Lerp,
            Sine
        }

        public enum EasingInOutType
        {
            None,
            EaseInOut
        }

        /// <summary>
        /// Lerp, or no easing, is the straight line from b to b + c. Sine with EaseInOut starts and
        /// ends slowly: half way through time it is half way through the change.
        /// </summary>
        public static float EasingLerp(EasingLerpsType type, EasingInOutType inOut, float t, float b, float c, float d)
        {
            if (type == EasingLerpsType.Sine && inOut == EasingInOutType.EaseInOut)
            {
                return -c / 2f * (Mathf.Cos(Mathf.PI * t / d) - 1f) + b;
            }

            return c * t / d + b;
        }
    }
}
