/*
 * Displays a FloatVariable as a sliding number: the handler added in Start forwards each onUpdate
 * to SetNumber, and OnDestroy removes it again.
 */
using WELVIZO.Variables;
using TMPro;
using UnityEngine;

namespace WELVIZO.UI
{
    public class FloatVariableSlidingNumberText : SlidingNumberText
    {
        [SerializeField]
        private FloatVariable floatValue = null;

        private void Start()
        {
            floatValue.onUpdate += UpdateNumber;
        }

        private void OnDestroy()
        {
            floatValue.onUpdate -= UpdateNumber;
        }

        private void UpdateNumber()
        {
            SetNumber(floatValue.Value);
        }

        protected override void SetText()
        {
            // Uses three decimals, so 2.5 shows as "2.500".
            numberText.text = currentNumber.ToString("F3");
        }
    }
}
