/*
 * Steers toward a fixed target point, asking for full speed outside slowRadius, a linearly reduced
 * speed inside it, and zero inside stopRadius. The agent weights and sums the returned correction
 * with its other behaviours every frame.
 */
using UnityEngine;

namespace WELVIZO.AI
{
    public class Arrive : SteeringBehaviour
    {
        [SerializeField] private float slowRadius = 1f;
        [SerializeField] private float stopRadius = 0.2f;
        [SerializeField] private Vector3 targetPoint;
        [SerializeField] private bool debugMode;
        [SerializeField] private bool atTarget;
        public override Vector3 GetVelocity()
        {
            float distance = Vector3.Distance(transform.position, targetPoint);
            Vector3 desiredVelocity = (targetPoint - transform.position).normalized;
            atTarget = false;

            // With slowRadius 1, stopRadius 0.2 and distance 0.6, the middle branch gives (0.6 -
            // 0.2) / (1 - 0.2) = 0.5, so half of maxVelocity.
            if (distance < stopRadius)
            {
                desiredVelocity = Vector3.zero;
                atTarget = true;
            }
            else if (distance < slowRadius)
            {
                //Calculation to slow the object the closer to the target position
                desiredVelocity *=
                steeringAgent.maxVelocity * ((distance - stopRadius) / (slowRadius - stopRadius));
            }
            else
            {
                desiredVelocity *= steeringAgent.maxVelocity;
            }

            // Returning desired minus current velocity yields a correction rather than a speed.
            return (desiredVelocity - steeringAgent.currentVelocity);
        }

        private void OnDrawGizmos()
        {
            if (debugMode)
            {
                Gizmos.color = Color.blue;
                Gizmos.DrawSphere(targetPoint, slowRadius);

                Gizmos.color = Color.red;
                Gizmos.DrawSphere(targetPoint, stopRadius);
            }
        }

    }
}
