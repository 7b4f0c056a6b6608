using System;
using System.Collections.Generic;
using System.Reflection;

namespace WELVIZO
{
    public static class ReflectionUtility
    {
        /// <summary>
        /// 
        /// Gets all fields with a given attribute assuming they are ordinary fields.
        /// 
        /// </summary>
        /// <typeparam name="T">Attribute to look for fields that contain it</typeparam>
        /// <param name="classToInspect">What class do we want to look at?</param>    
        /// <param name="reflectionFlags">Binding flags to look fields up with, default gives the public fields</param>
        /// <returns>list of fields</returns>
        public static List<FieldInfo> GetFieldsWithAttributeFromType<T>(Type classToInspect, BindingFlags reflectionFlags = BindingFlags.Default)
        {
            // Used to build up fields we found
            List<FieldInfo> fields = new List<FieldInfo>();

            FieldInfo[] rawFields = null;
            // Passing BindingFlags.Default to GetFields returns no fields, so it maps to the
            // parameterless overload instead, which returns public instance and static fields.
            if (reflectionFlags == BindingFlags.Default)
            {
                rawFields = classToInspect.GetFields();
            }
            else
            {
                rawFields = classToInspect.GetFields(reflectionFlags);
            }

            // Go through filterable fields
            foreach (FieldInfo fInfo in rawFields)
            {
                // Now go through each field attribute
                foreach (Attribute attribute in Attribute.GetCustomAttributes(fInfo))
                {
                    // Build up list 
                    if (attribute.GetType() == typeof(T))
                    {
                        // The match is on the exact type, so attributes derived from T are not
                        // counted.
                        fields.Add(fInfo);
                        // Stopping here keeps a field listed once even when T is applied more than
                        // once.
                        break;
                    }
                }
            }

            // All done
            return fields;
        }
    }
}
