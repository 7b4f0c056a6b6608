using UnityEngine;

namespace WELVIZO
{
    /// <summary>
    /// Marks a string field that holds a scene name, so the Inspector can offer a scene list.
    /// </summary>
    public class SceneSelectorAttribute : PropertyAttribute
    {
    }
}
