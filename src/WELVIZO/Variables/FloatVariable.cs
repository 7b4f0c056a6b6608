using UnityEngine;
using WELVIZO.Utils;

namespace WELVIZO.Variables
{
    /// <summary>
    /// A float kept in an asset, so several objects can share it. SetValue tells every listener of
    /// onUpdate.
    /// </summary>
    [CreateAssetMenu(menuName = "WELVIZO/Variables/Float Variable")]
    public class FloatVariable : ScriptableObject
    {
        [SerializeField]
        private float value;
        public float Value => value;

        /// <summary>
        /// When set, maxValue is the top of the value's range, for example for a bar's fill.
        /// </summary>
        public bool hasMaxValue = false;
        public float maxValue = 1;

        public event OnVariableChangeDelegate onUpdate;

        public void SetValue(float newValue)
        {
            value = newValue;

            if (onUpdate != null)
            {
                onUpdate();
            }
        }
    }
}
