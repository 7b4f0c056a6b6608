/*
 * Copies a FloatVariable's current value into the sibling Slider on Awake, then forwards each
 * later slider change to the variable's SetValue; if no variable is assigned, nothing is wired up.
 */
using WELVIZO.Variables;
using UnityEngine;
using UnityEngine.UI;

namespace WELVIZO.UI
{
    // Connect a slider to a FloatVarriable
    [AddComponentMenu("WELVIZO/UI/Slider To Float Varrible")]
    [RequireComponent(typeof(Slider))]
    public class SliderToFloatVarrible : MonoBehaviour
    {
        [SerializeField] private FloatVariable floatValue;

        private Slider slider;

        void Awake()
        {
            slider = GetComponent<Slider>();

            if (floatValue != null) {
                slider.value = floatValue.Value;
                slider.onValueChanged.AddListener(floatValue.SetValue);
            }
        }
    }
}
