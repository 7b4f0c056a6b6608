using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Shows a field in the Inspector without letting it be edited.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
