/*
 * Unpacks the object values handed to the text writer into typed arrays. With isArray the object
 * is cast to the array type; otherwise it is unboxed and wrapped in a one-element array, so the
 * writer loops the same way in both cases. The single-value overloads only do the cast.
 */
namespace WELVIZO.Analytics.Internal
{
    public static class AnalyticsUtils
    {

        public static float[] ExtractFloats(object value, bool isArray)
        {
            float[] floatArray = null;
            if (isArray == true)
            {
                floatArray = (float[])value;
            }
            else
            {
                // Unboxing needs the exact type. A boxed int or double passed as float data throws
                // InvalidCastException, and a null value throws NullReferenceException.
                floatArray = new float[] { (float)value };
            }

            return floatArray;
        }
        public static float ExtractFloats(object value)
        {
            return (float)value;
        }
        
        public static int[] ExtractInts(object value, bool isArray = false)
        {
            int[] intArray = null;
            if (isArray == true)
            {
                intArray = (int[])value;
            }
            else
            {
                intArray = new int[] { (int)value };
            }

            return intArray;
        }
        public static int ExtractInts(object value)
        {
            return (int)value;
        }

        public static bool[] ExtractBools(object value, bool isArray)
        {
            bool[] boolArray = null;

            if (isArray == true)
            {
                boolArray = (bool[])value;
            }
            else
            {
                boolArray = new bool[] { (bool)value };
            }
            return boolArray;
        }
        public static bool ExtractBools(object value)
        {
            return (bool)value;
        }

        public static string[] ExtractStrings(object value, bool isArray, int index = 0)
        {
            string[] strArray = null;

            if (isArray == true)
            {
                strArray = (string[])value;
            }
            else
            {
                // Strings are references, so a null value becomes a one-element array holding null
                // rather than throwing.
                strArray = new string[] { (string)value };
            }

            return strArray;
        }
        public static string ExtractStrings(object value)
        {
           return (string)value; 
        }
    }
}
