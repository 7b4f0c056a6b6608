/*
 * Adds wrap-around along one axis to the base directional mover. After each base move, it reads
 * the coordinate on killAxis, in world or local space, and compares it with killWorldPosition.
 * Once the object has passed that point in its direction of travel, RepositionObject sets that
 * coordinate to repositionWorldPoint and keeps the other two. When speedRandomBetweenRange is set,
 * each wrap also assigns speed from rangeSpeed.RandomPointBetween().
 */
using UnityEngine;

using WELVIZO.Variables;

namespace WELVIZO.Movement
{
    [AddComponentMenu("WELVIZO/Movement/Wrapping Directional Move")]
    public class WrappingConstantDirectionalMove : SimpleConstantDirectionalMove
    {
        [Header("Wrapping Setttings")]
        [SerializeField] private FloatReference killWorldPosition = new FloatReference(0);
        [SerializeField] private FloatReference repositionWorldPoint = new FloatReference(10);
        [SerializeField] private Axis killAxis;
        [SerializeField] private TranformSpace tranformSpace;

        protected override void MoveObject()
        {
            base.MoveObject();
            switch (killAxis)
            {
                case Axis.X:
                    var xPos = tranformSpace == TranformSpace.Global ? transform.position.x : transform.localPosition.x;
                    // The sign of the direction on this axis picks the test, and a zero component
                    // uses the below test. Example: with direction x −1, a kill point of 0 and a
                    // reposition point of 10, the object jumps from x = −0.1 to x = 10.
                    if(trueDirection.x > 0 ? xPos > killWorldPosition  : xPos < killWorldPosition)
                    {
                        RepositionObject();
                    }
                    break;
                case Axis.Y:
                    var yPos = tranformSpace == TranformSpace.Global ? transform.position.y : transform.localPosition.y;
                    if (trueDirection.y > 0 ? yPos > killWorldPosition : yPos < killWorldPosition)
                    {
                        RepositionObject();
                    }
                    break;
                case Axis.Z:
                    var zPos = tranformSpace == TranformSpace.Global ? transform.position.z : transform.localPosition.z;
                    if (trueDirection.z > 0 ? zPos > killWorldPosition : zPos < killWorldPosition)
                    {
                        RepositionObject();
                    }
                    break;
                // For any other axis value, no wrap takes place.
                default:
                    break;
            }
        }

        protected void RepositionObject()
        {
            // Only the killAxis coordinate is replaced below, so motion on the other axes carries
            // on across the wrap.
            Vector3 repositionVector = tranformSpace == TranformSpace.Local ? transform.localPosition : transform.position;
            switch (killAxis)
            {
                case Axis.X:
                    repositionVector.x = repositionWorldPoint;
                    break;
                case Axis.Y:
                    repositionVector.y = repositionWorldPoint;
                    break;
                case Axis.Z:
                    repositionVector.z = repositionWorldPoint;
                    break;
                default:
                    break;
            }

            // The position is written back in the same space it was read from.
            switch (tranformSpace)
            {
                case TranformSpace.Global:
                    transform.position = repositionVector;
                    break;
                case TranformSpace.Local:
                    transform.localPosition = repositionVector;
                    break;
            }

            if(speedRandomBetweenRange)
            {
                speed = rangeSpeed.RandomPointBetween();
            }
        }
    }
}
