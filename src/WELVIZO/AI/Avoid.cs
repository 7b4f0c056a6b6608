using System.Collections.Generic;
using UnityEngine;

namespace WELVIZO.AI
{
    // These steering behaviours can be modified to work on different AI agents with different control systems (driving game, figher ship, etc)

    [RequireComponent(typeof(SphereCollider))]
    public class Avoid : SteeringBehaviour
    {
        /// <summary>
        /// Only collisions with these exact GameObjects are recorded; any other collider is
        /// ignored.
        /// </summary>
        [SerializeField] private List<GameObject> objectsToAvoid = new List<GameObject>();

        private List<ContactPoint> hitpointsInRange = new List<ContactPoint>();
        public override Vector3 GetVelocity()
        {
            Vector3 linearVelocity = Vector3.zero;

            if (hitpointsInRange.Count > 0)
            {
                Vector3 centre = Vector3.zero;
                foreach (ContactPoint contactPoint in hitpointsInRange)
                {
                    centre += contactPoint.point;
                }
                // Averages the contact points, e.g. contacts at (0,0,0) and (2,0,0) give a centre
                // of (1,0,0).
                centre /= hitpointsInRange.Count;

                // Points from that centre to the agent and scales to full speed, so the push away
                // does not depend on distance.
                linearVelocity = (transform.position - centre).normalized;
                linearVelocity *= steeringAgent.maxVelocity;
            }
            
            // Cleared on every call, so each recorded contact steers for only one GetVelocity
            // call.
            hitpointsInRange.Clear();

            return linearVelocity;
        }

        private void OnCollisionEnter(Collision collision)
        {
            if (objectsToAvoid.Contains(collision.gameObject))
            {
                foreach (var contactPoint in collision.contacts)
                {
                    // An object touching at several points adds several entries and weighs more in
                    // the average.
                    hitpointsInRange.Add(contactPoint);
                }
            }
        }
    }
}
