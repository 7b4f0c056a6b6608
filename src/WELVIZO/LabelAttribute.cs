/*
 * Property attribute carrying label text for a field; order 0 sets its place among other property
 * attributes.
 */
using UnityEngine;

namespace WELVIZO
{
    public class LabelAttribute : PropertyAttribute
    {
        public string labelText = "";

        public LabelAttribute(string labelText)
        {
            order = 0;
            this.labelText = labelText;
        }
    }
}
