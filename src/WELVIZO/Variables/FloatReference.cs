using System;

namespace WELVIZO.Variables
{
    /// <summary>
    /// A float that is either a constant typed in the Inspector or read from a shared
    /// FloatVariable. It converts to float wherever one is needed.
    /// </summary>
    [Serializable]
    public class FloatReference
    {
        public bool useConstant = true;
        public float constantValue;
        public FloatVariable variable;

        /// <summary>
        /// Used by the serializer.
        /// </summary>
        public FloatReference()
        {
        }

        public FloatReference(float value)
        {
            useConstant = true;
            constantValue = value;
        }

        /// <summary>
        /// With no variable assigned the constant is used.
        /// </summary>
        public static implicit operator float(FloatReference reference)
        {
            return reference.useConstant || reference.variable == null ? reference.constantValue : reference.variable.Value;
        }
    }
}
