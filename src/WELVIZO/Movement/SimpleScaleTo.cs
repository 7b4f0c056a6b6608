/*
 * Animates the object's local scale between two values over a set time in a coroutine, easing the
 * blend through EasingLerps.EasingLerp. When scaleOnEnable is set, every enable plays the
 * configured startingScale to startingScaleEnd animation. SwapScale exchanges those two fields, so
 * ReverseScale plays the configured animation backwards and leaves the fields swapped for the next
 * call. The float overloads scale uniformly by building vectors with equal components. The shorter
 * overloads use plain Lerp with no in or out easing. ScaleTo for vectors is virtual, so a subclass
 * can replace the animation itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.Movement
{
    [AddComponentMenu("WELVIZO/Movement/Simple Scale to")]
    public class SimpleScaleTo : MonoBehaviour
    {
        [Header("Scale on Enable Settings")]
        [SerializeField] private bool scaleOnEnable;
        [DrawIf("scaleOnEnable", true, DrawIfAttribute.DisablingType.DontDraw)]
        [SerializeField] private float enableTimeToScale = 0.5f;
        [DrawIf("scaleOnEnable", true, DrawIfAttribute.DisablingType.DontDraw)]
        [SerializeField] private Vector3 startingScale;
        [DrawIf("scaleOnEnable", true, DrawIfAttribute.DisablingType.DontDraw)]
        [SerializeField] private Vector3 startingScaleEnd;
        [DrawIf("scaleOnEnable", true, DrawIfAttribute.DisablingType.DontDraw)]
        [SerializeField] private EasingLerps.EasingLerpsType easingType;
        [DrawIf("scaleOnEnable", true, DrawIfAttribute.DisablingType.DontDraw)]
        [SerializeField] private EasingLerps.EasingInOutType inOutType;

        [Header("Debug Information ")]
        [SerializeField] [ReadOnly] private bool hasStarted_debugging;
        [SerializeField] [ReadOnly] private bool hasCompleted_debugging;
        [SerializeField] [ReadOnly] [MinMaxRange(0, 1)]
        private float percentComplete_debugging;

        void OnEnable()
        {
            // OnEnable runs each time the object or component is enabled, so re-enabling restarts
            // the animation from startingScale.
            if (scaleOnEnable)
            {
                hasStarted_debugging = true;
                Scale(enableTimeToScale, startingScale, startingScaleEnd, easingType, inOutType);
            }
        }

        public void SwapScale()
        {
            Vector3 originalScale = startingScale;
            startingScale = startingScaleEnd;
            startingScaleEnd = originalScale;
        }

        /// <summary>
        /// The fields stay swapped afterwards. With a start of (0,0,0) and an end of (1,1,1), the
        /// first call scales from 1 to 0, and a second call scales from 0 back to 1.
        /// </summary>
        public void ReverseScale()
        {
            SwapScale();
            Scale();
        }

        /// <summary>
        /// Uses the configured time and easing even when scaleOnEnable is off.
        /// </summary>
        public void Scale()
        {
            hasStarted_debugging = true;
            Scale(enableTimeToScale, startingScale, startingScaleEnd, easingType, inOutType);
        }
        public void Scale(float timeToComplete, float startScale, float endScale)
        {
            hasStarted_debugging = true;
            // Each call starts another coroutine without stopping earlier ones, so scales that
            // overlap all write localScale each frame.
            StartCoroutine(ScaleTo(timeToComplete, startScale, endScale, EasingLerps.EasingLerpsType.Lerp, EasingLerps.EasingInOutType.None));

        }
        public void Scale(float timeToComplete, Vector3 startScale, Vector3 endScale)
        {
            hasStarted_debugging = true;
            StartCoroutine(ScaleTo(timeToComplete, startScale, endScale, EasingLerps.EasingLerpsType.Lerp, EasingLerps.EasingInOutType.None));

        }

        public void Scale(float timeToComplete, float startScale, float endScale, EasingLerps.EasingLerpsType easingType, EasingLerps.EasingInOutType easingInOut)
        {
            hasStarted_debugging = true;
            StartCoroutine(ScaleTo(timeToComplete, startScale, endScale, easingType, easingInOut));
        }

        public void Scale(float timeToComplete, Vector3 startScale, Vector3 endScale, EasingLerps.EasingLerpsType easingType, EasingLerps.EasingInOutType easingInOut)
        {
            hasStarted_debugging = true;
            StartCoroutine(ScaleTo(timeToComplete, startScale, endScale, easingType, easingInOut));
        }

        IEnumerator ScaleTo(float timeToComplete, float startScale, float endScale, EasingLerps.EasingLerpsType easingType, EasingLerps.EasingInOutType easingInOut)
        {
            // Unity runs a yielded IEnumerator as a nested coroutine, so this one ends when the
            // vector version finishes.
            yield return ScaleTo(timeToComplete, new Vector3(startScale, startScale, startScale), new Vector3(endScale, endScale, endScale), easingType, easingInOut);
        }
        protected virtual IEnumerator ScaleTo(float timeToComplete, Vector3 startScale, Vector3 endScale, EasingLerps.EasingLerpsType easingType, EasingLerps.EasingInOutType easingInOut)
        {
            float timePassed = 0;
            // A timeToComplete of zero or less skips the loop and sets endScale at once.
            while (timePassed < timeToComplete)
            {
                // The inspector shows the raw time fraction, not the eased one.
                percentComplete_debugging = timePassed / timeToComplete;
                float percent = EasingLerps.EasingLerp(easingType, easingInOut, timePassed / timeToComplete, 0, 1, 1);
                transform.localScale = Vector3.Lerp(startScale, endScale, percent);

                timePassed += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // The loop stops before the fraction reaches 1, so the exact end scale is set here.
            transform.localScale = endScale;
            hasCompleted_debugging = true;
        }
    }
}
