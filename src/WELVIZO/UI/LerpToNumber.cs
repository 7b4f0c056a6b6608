using UnityEngine;

namespace WELVIZO.UI
{
    /// <summary>
    /// Slides currentNumber from where it is to a new number over lerpTime seconds. Subclasses
    /// show currentNumber as text, a slider or a fill.
    /// </summary>
    public class LerpToNumber : MonoBehaviour
    {
        [SerializeField]
        private float lerpTime = 0.5f;

        protected float currentNumber;
        protected float initialNumber;
        protected float desiredNumber;

        private float lerpTimer;

        /// <summary>
        /// Starts a new slide from the number shown now, so a call during a slide carries on from
        /// where it is.
        /// </summary>
        public void SetNumber(float number)
        {
            initialNumber = currentNumber;
            desiredNumber = number;
            lerpTimer = 0;
        }

        protected virtual void Update()
        {
            if (currentNumber == desiredNumber)
            {
                return;
            }

            lerpTimer += Time.deltaTime;

            // A lerpTime of zero or less jumps straight to the number.
            if (lerpTimer >= lerpTime)
            {
                currentNumber = desiredNumber;
            }
            else
            {
                currentNumber = Mathf.Lerp(initialNumber, desiredNumber, lerpTimer / lerpTime);
            }
        }
    }
}
