using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Hides a field in the Inspector while the bool field named by conditionalSourceField is
    /// false.
    /// </summary>
    public class ConditionalHideAttribute : PropertyAttribute
    {
        public string conditionalSourceField;

        public ConditionalHideAttribute(string conditionalSourceField)
        {
            this.conditionalSourceField = conditionalSourceField;
        }
    }
}
