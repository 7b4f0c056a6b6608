/*
 * Moves the object between two world positions over a set time in a coroutine, easing the blend
 * factor through EasingLerps.EasingLerp and showing progress flags in the inspector. The shorter
 * Move overload uses plain Lerp with no in or out easing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.Movement
{
    [AddComponentMenu("WELVIZO/Movement/Simple Move To Position")]
    public class SimpleMoveToPosition : MonoBehaviour
    {
        [Header("Debug Information ")]
        [SerializeField] [ReadOnly] private bool hasStarted;
        [SerializeField] [ReadOnly] private bool hasCompleted;
        [SerializeField] [ReadOnly] [MinMaxRange(0, 1)]
        private float percentComplete;

        public void Move(float timeToComplete, Vector3 start, Vector3 end)
        {
            hasStarted = true;
            // Each call starts another coroutine without stopping earlier ones, so moves that
            // overlap all write the position each frame.
            StartCoroutine(MoveTo(timeToComplete, start, end, EasingLerps.EasingLerpsType.Lerp, EasingLerps.EasingInOutType.None));
        }

        public void Move(float timeToComplete, Vector3 start, Vector3 end, EasingLerps.EasingLerpsType easingType, EasingLerps.EasingInOutType easingInOut)
        {
            hasStarted = true;
            StartCoroutine(MoveTo(timeToComplete, start, end, easingType, easingInOut));
        }

        IEnumerator MoveTo(float timeToComplete, Vector3 start, Vector3 end, EasingLerps.EasingLerpsType easingType, EasingLerps.EasingInOutType easingInOut)
        {

            float timePassed = 0;
            // A timeToComplete of zero or less skips the loop; the exact end is set after it.
            while (timePassed < timeToComplete)
            {
                // The inspector shows the raw time fraction, not the eased one.
                percentComplete = timePassed / timeToComplete;
                float percent = EasingLerps.EasingLerp(easingType, easingInOut, timePassed / timeToComplete, 0, 1, 1);
                transform.position = Vector3.Lerp(start, end, percent);

                timePassed += Time.deltaTime;
                // Each frame's deltaTime advances the time passed, and the step is taken at the
                // end of that frame.
                yield return new WaitForEndOfFrame();
            }
            // The loop stops before the fraction reaches 1, so snapping to end covers the final
            // part of the move.
            transform.position = end;
            hasCompleted = true;
        }
    }
}
