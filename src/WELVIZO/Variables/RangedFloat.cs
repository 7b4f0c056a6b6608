using System;
using UnityEngine;

namespace WELVIZO.Variables
{
    /// <summary>
    /// A pair of floats giving a range, for example a random pitch between 0.9 and 1.1.
    /// </summary>
    [Serializable]
    public struct RangedFloat
    {
        public float minValue;
        public float maxValue;

        public RangedFloat(float minValue, float maxValue)
        {
            this.minValue = minValue;
            this.maxValue = maxValue;
        }

        /// <summary>
        /// 0 gives minValue and 1 gives maxValue; t is clamped to that range.
        /// </summary>
        public float Lerp(float t)
        {
            return Mathf.Lerp(minValue, maxValue, t);
        }

        /// <summary>
        /// A random value from minValue to maxValue, both ends included.
        /// </summary>
        public float RandomPointBetween()
        {
            return UnityEngine.Random.Range(minValue, maxValue);
        }
    }
}
