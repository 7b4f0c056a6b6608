/*
 * Property attribute carrying a single local flag for a drawer to read; it defaults to false.
 */
using UnityEngine;

namespace WELVIZO
{
    public class DraggablePointAttribute : PropertyAttribute
    {
        public bool local = false;

        public DraggablePointAttribute(bool local = false)
        {
            this.local = local;
        }
    }
}
