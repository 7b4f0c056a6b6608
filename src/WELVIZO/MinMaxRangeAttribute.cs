using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Limits the values the Inspector offers for a field, for example the two ends of a
    /// RangedFloat.
    /// </summary>
    public class MinMaxRangeAttribute : PropertyAttribute
    {
        public float min;
        public float max;

        public MinMaxRangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
