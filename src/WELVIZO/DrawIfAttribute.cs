using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Draws a field in the Inspector only while the field named comparedPropertyName equals
    /// comparedValue; otherwise disablingType says what happens to it.
    /// </summary>
    public class DrawIfAttribute : PropertyAttribute
    {
        public enum DisablingType
        {
            DontDraw
        }

        public string comparedPropertyName;
        public object comparedValue;
        public DisablingType disablingType;

        public DrawIfAttribute(string comparedPropertyName, object comparedValue, DisablingType disablingType)
        {
            this.comparedPropertyName = comparedPropertyName;
            this.comparedValue = comparedValue;
            this.disablingType = disablingType;
        }
    }
}
