/*
 * Moves the object back and forth from its start position along one axis, easing toward a point
 * hoverDistance away and back. Start records the position and the axis vector once, so later
 * changes to the rotation or to hoverAxis do not change the path. Each frame, UpdateHoverTime
 * moves a counter up and down between 0 and hoverTime. Update then passes counter / hoverTime to
 * EasingLerps.EasingLerp and adds that fraction of hoverVector to the start position.
 */
using UnityEngine;

namespace WELVIZO.Movement
{
    [AddComponentMenu("WELVIZO/Movement/Simple Constant Hover")]
    public class SimpleConstantHover : MonoBehaviour
    {
        [SerializeField] private EasingLerps.EasingLerpsType easingLerpType = EasingLerps.EasingLerpsType.Sine;
        [SerializeField] private EasingLerps.EasingInOutType easingInOutType = EasingLerps.EasingInOutType.EaseInOut;
        [SerializeField] private float hoverDistance = 2;
        [SerializeField] private VectorAxis hoverAxis;
        [SerializeField] private float hoverTime = 2;

        private bool direction = true;
        private float hoverTimeCounter;
        private Vector3 initialPosition;
        private Vector3 hoverVector;

        // Start is called before the first frame update
        void Start()
        {
            initialPosition = transform.position;
            hoverVector = GetHoverVector() * hoverDistance;

            // A negative hoverTime is flipped to positive so the counter can still move between 0
            // and hoverTime.
            if(hoverTime < 0)
            {
                hoverTime *= -1;
            }
        }

        // Update is called once per frame
        void Update()
        {
            UpdateHoverTime();

            // The input fraction runs from 0 to 1 as the counter runs from 0 to hoverTime.
            float hoverPos = EasingLerps.EasingLerp(easingLerpType, easingInOutType, hoverTimeCounter / hoverTime, 0, 1, 1);

            transform.position = initialPosition + hoverVector * hoverPos;
        }

        Vector3 GetHoverVector()
        {
            // Stays world up for any hoverAxis value that no case below matches.
            Vector3 hoverVector = new Vector3(0, 1, 0);
            switch (hoverAxis)
            {
                case VectorAxis.WorldUp:
                    hoverVector = Vector3.up;
                    break;
                case VectorAxis.WorldRight:
                    hoverVector = Vector3.right;
                    break;
                case VectorAxis.WorldForward:
                    hoverVector = Vector3.forward;
                    break;
                case VectorAxis.LocalUp:
                    hoverVector = transform.up;
                    break;
                case VectorAxis.LocalRight:
                    hoverVector = transform.right;
                    break;
                case VectorAxis.LocalFoward:
                    hoverVector = transform.forward;
                    break;
            }

            return hoverVector;
        }

        void UpdateHoverTime()
        {
            if (direction)
            {
                hoverTimeCounter += Time.deltaTime;
                // The overshoot is reflected. With hoverTime 2 and the counter at 2.1, it becomes
                // 0.1, then 2 − 0.1 = 1.9, and counting turns downward.
                if (hoverTimeCounter > hoverTime)
                {
                    direction = false;
                    hoverTimeCounter -= hoverTime;
                    hoverTimeCounter = hoverTime - hoverTimeCounter;
                }
            }
            else
            {
                hoverTimeCounter -= Time.deltaTime;
                // The overshoot below zero is reflected the same way: −0.05 becomes 0.05 and
                // counting turns upward.
                if (hoverTimeCounter < 0)
                {
                    direction = true;
                    hoverTimeCounter *= -1;
                }
            }
        }
    }
}
