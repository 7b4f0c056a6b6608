/*
 * Drives a Slider from a lerped number: each Update lets the base class advance currentNumber,
 * then copies that value to the slider.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVIZO.UI
{
    public class LerpToSlider : LerpToNumber
    {
        [SerializeField]
        public Slider slider = null;

        protected virtual void Awake()
        {
            // Falls back to a Slider on the same GameObject when none is assigned.
            if (slider == null)
                slider = GetComponent<Slider>();
        }

        /// <summary>
        /// Jumps the slider straight to value and sets currentNumber, initialNumber and
        /// desiredNumber to the same value.
        /// </summary>
        public void ForceSlider(float value)
        {
            slider.value = value;
            currentNumber = value;
            initialNumber = value;
            desiredNumber = value;
        }

        protected override void Update()
        {
            // The base update runs first, so the slider shows this frame's currentNumber.
            base.Update();

            SetSlider();
        }

        protected virtual void SetSlider()
        {
            slider.value = currentNumber;
        }
    }
}
